namespace BestHTTP
{
    /// <summary>
    /// All known internal connection states.
    /// </summary>
    internal enum HTTPConnectionStates
    {
        /// <summary>
        /// A connection established but not used yet.
        /// </summary>
        Initial,

        /// <summary>
        /// A request is being processed on the connection.
        /// </summary>
        Processing,

        /// <summary>
        /// The server asked the plugin to redirect to an alternate URI. The connection use the new uri from that on.
        /// </summary>
        Redirected,

        /// <summary>
        /// A protocol upgrade request is processing. A new protocol will handle the communication. The original
        /// HTTP-related logic will not do anything just wait for the shutdown.
        /// </summary>
        Upgraded,

        /// <summary>
        /// The main request is done, waiting for the upgraded protocol implementation to finish all the work. The communication 
        /// will be handled by the upgraded protocol, but this instance is still responsible to correctly shut them down.
        /// </summary>
        WaitForProtocolShutdown,

        /// <summary>
        /// The main request is done, the connection closed, and waiting fo remove it from the connections list.
        /// </summary>
        WaitForRecycle,

        /// <summary>
        /// A free connection, waiting for a new use for a preset time. After this time the connection will be closed.
        /// </summary>
        Free,

        /// <summary>
        /// It should be in this state only very briefly when the plugin shuts down the connection after an AbortRequest call.
        /// </summary>
        AbortRequested,

        /// <summary>
        /// The request has been timed out.
        /// </summary>
        TimedOut,

        /// <summary>
        /// Connection is closed and no more use, waiting for removal.
        /// </summary>
        Closed
    }
}
