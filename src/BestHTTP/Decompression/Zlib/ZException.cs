namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Store copies input unchanged; Fast and Slow trade speed for compression ratio.
    /// </summary>
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }

    /// <summary>
    /// After FinishDone the stream takes no more input or output.
    /// </summary>
    internal enum BlockState
    {
        NeedMore = 0,      // block not completed, need more input or more output
        BlockDone,         // block flush performed
        FinishStarted,     // finish started, need only more output at next deflate
        FinishDone         // finish done, accept no more input or output
    }

    /// <summary>
    /// Ordered from no flushing up to Finish, which ends the stream.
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
