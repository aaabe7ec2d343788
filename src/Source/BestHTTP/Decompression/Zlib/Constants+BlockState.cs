namespace BestHTTP.Decompression.Zlib
{
    internal enum BlockState
    {
        NeedMore = 0, // block not completed, need more input or more output
        BlockDone, // block flush performed
        FinishStarted, // finish started, need only more output at next deflate
        FinishDone // finish done, accept no more input or output
    };

    /// <summary>
    /// Describes how the flush should be performed.
    /// </summary>
    public enum FlushType
    {
        None,
        Partial,
        Sync,
        Full,
        Finish
    }
}
