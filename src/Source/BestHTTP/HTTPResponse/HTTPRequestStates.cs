namespace BestHTTP
{
    /// <summary>
    /// HTTPRequest's possible states.
    /// </summary>
    public enum HTTPRequestStates
    {
        // The request is in an unknown state. This is not used by the plugin.
        Initial,

        /// <summary>
        /// The request queued for processing.
        /// </summary>
        Queued,

        /// <summary>
        /// The request processing started. It has an active tcp connection.
        /// </summary>
        Processing,

        /// <summary>
        /// The request finished successfully. The response received without any problem.
        /// </summary>
        Finished,

        /// <summary>
        /// The request finished with an error.
        /// </summary>
        Error,

        /// <summary>
        /// The request aborted by the client(you).
        /// </summary>
        Aborted,

        /// <summary>
        /// Connecting to the server is timed out.
        /// </summary>
        ConnectionTimedOut,

        /// <summary>
        /// The request didn't finished in the given time.
        /// </summary>
        TimedOut,
    }
}
