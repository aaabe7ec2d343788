namespace BestHTTP
{
    /// <summary>
    /// HTTP Methods, descibed to do some operation on the server's data.
    /// </summary>
    public enum HTTPMethods : byte
    {
        /// <summary>
        /// Requests the server to send it's data asked in the Uri.
        /// </summary>
        Get,

        /// <summary>
        /// Same as Get. The only difference is that the server have to send only the headers, but no content.
        /// </summary>
        Head,

        /// <summary>
        /// The client push data to the server.
        /// </summary>
        Post,

        /// <summary>
        /// The client put data, what he sent in the request, in the given Uri
        /// </summary>
        Put,

        /// <summary>
        /// A delete request ask the server to delete the resource identified by the Uri.
        /// </summary>
        Delete,

        /// <summary>
        /// A patch request is used to modify data on the server, specified in the Uri.
        /// </summary>
        Patch
    }
}
