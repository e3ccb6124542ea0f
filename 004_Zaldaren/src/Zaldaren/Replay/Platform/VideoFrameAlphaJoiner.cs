/*
 * Owns a frame pool, an alpha resource and two scalers, and releases all four when disposed.
 */
using System;
using Interop;

namespace Zaldaren.Replay.Platform
{
    internal class VideoFrameAlphaJoiner : IDisposable
    {
        private readonly VideoFramePoolPtr graph;
        private readonly AlphaResource atmosAlphaJoiner;
        private readonly Scaler atmosScaler;
        private readonly Scaler alphaScaler;

	    /// <summary>
	    /// Disposes alphaScaler, atmosScaler, atmosAlphaJoiner and graph in that order. The nested
	    /// finally blocks ensure each disposal is attempted even if an earlier one throws.
	    /// </summary>
	    protected virtual void Dispose(bool disposing)
	    {
		    if (disposing)
		    {
			    try
			    {
				    alphaScaler.Dispose();
			    }
			    finally
			    {
				    try
				    {
					    atmosScaler.Dispose();
				    }
				    finally
				    {
					    try
					    {
						    atmosAlphaJoiner.Dispose();
					    }
					    finally
					    {
						    graph.Dispose();
					    }
				    }
			    }
		    }
	    }

	    public void Dispose()
	    {
		    Dispose(true);
		    System.GC.SuppressFinalize(this);
	    }
    }
}
