namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionLevel
    {
        /// <summary>
        /// Don't compress. Only copy the input's to the output, adding a minimal header.
        /// </summary>
        None = 0,

        /// <summary>
        /// Same as None
        /// </summary>
        Level0 = 0,

        /// <summary>
        /// The fastest but least effective compression.
        /// </summary>
        BestSpeed = 1,

        /// <summary>
        /// A synonym for BestSpeed.
        /// </summary>
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5,

        /// <summary>
        /// The default "compromise" between speed and compression effectiveness.
        /// </summary>
        Default = 6,

        /// <summary>
        /// A synonym for Default.
        /// </summary>
        Level6 = 6,

        Level7 = 7,
        Level8 = 8,

        /// <summary>
        /// The "best" compression, where best means greatest reduction in size of the input data stream.
        /// This is also the slowest compression.
        /// </summary>
        BestCompression = 9,

        /// <summary>
        /// A synonym for BestCompression.
        /// </summary>
        Level9 = 9
    }
}
