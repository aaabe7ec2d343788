// Stand-in for BestHTTP's server-sent events: only the two types that the delegates in src/Source/BestHTTP/ServerSentEvents name (the game opens no event source).
namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// This class is empty here, while BestHTTP's EventSource opens a stream and raises message
    /// events.
    /// </summary>
    public class EventSource
    {
    }

    public class Message
    {
    }
}
