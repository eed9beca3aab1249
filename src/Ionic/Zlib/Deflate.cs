/*
 * Three deflate enums: block progress states, flush kinds from None to Finish, and flavors.
 */
using System;

namespace Ionic.Zlib
{
    internal enum BlockState
    {
        NeedMore = 0,
        BlockDone,
        FinishStarted,
        FinishDone
    };
    
    // Flush Type
    public enum FlushType
    {
        None = 0,
        Partial,
        Sync,
        Full,
        Finish,
    }

    internal enum DeflateFlavor
    {
        /// <summary>
        /// Store, Fast and Slow take implicit values zero, one and two.
        /// </summary>
        Store,  Fast,  Slow
    }
}
