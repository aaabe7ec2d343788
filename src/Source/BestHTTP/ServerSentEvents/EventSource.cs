/*
 * Declares callback signatures that receive the EventSource as their first argument: general
 * notices, old and new States, messages, error text, and a boolean retry answer.
 */
using BestHTTP.Extensions;

namespace BestHTTP.ServerSentEvents
{
    public delegate void OnGeneralEventDelegate(EventSource eventSource);
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
    public delegate void OnEventDelegate(EventSource eventSource, Message message);
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);
    public delegate void OnErrorDelegate(EventSource eventSource, string error);
    public delegate bool OnRetryDelegate(EventSource eventSource);
}
