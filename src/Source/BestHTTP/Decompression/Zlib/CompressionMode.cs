namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Used to specify whether the ZlibStream or GZipStream should compress or decompress.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// Used to indicate that the ZlibStream or GZipStream should compress.
        /// </summary>
        Compress,

        /// <summary>
        /// Used to indicate that the ZlibStream or GZipStream should decompress.
        /// </summary>
        Decompress,
    }
}
