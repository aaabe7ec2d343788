namespace BestHTTP
{
    /// <summary>
    /// The HTTPRequest's IsUpgraded property will be usefull when new protocol(s) added to the plugin.
    /// </summary>
    public enum SupportedProtocols
    {
        /// <summary>
        /// This request doesn't use a currently supported protocol.
        /// </summary>
        Unknown,
        
        /// <summary>
        /// HTTP Protocol.
        /// </summary>
        HTTP,

        /// <summary>
        /// https://tools.ietf.org/html/rfc6455
        /// </summary>
        WebSocket,

        /// <summary>
        /// http://www.w3.org/TR/eventsource/
        /// </summary>
        ServerSentEvents
    }
}
