namespace BestHTTP.Forms
{
    /// <summary>
    /// Describes how the HTTPForm implementation should encode the data.
    /// </summary>
    public enum HTTPFormUsage
    {
        /// <summary>
        /// Lets the HTTPForm implementation to determine the best encoding.
        /// Probably this is what you should use.
        /// </summary>
        Automatic,

        /// <summary>
        /// Forces HTTPForm to encode the data as an url encoded form. 
        /// In this case FileEntries are ignored.
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// Force HTTPForm to encode the form as a mutlipart form.
        /// </summary>
        Multipart,

        /// <summary>
        /// Forces upload of raw file. The first file entry's first fragment will be uploaded as the request's body.
        /// </summary>
        Unity,
    }
}
