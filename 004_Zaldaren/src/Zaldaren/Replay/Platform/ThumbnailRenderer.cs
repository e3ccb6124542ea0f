/*
 * Bundles the demuxed video content, alpha joiner and scaler that produce thumbnails for one video
 * stream. It exposes that stream's source id and index, and releases all three parts on disposal.
 */
using System;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
    internal sealed class ThumbnailRenderer : IDisposable
    {
        private readonly int videoIndex;
        private readonly DemuxRef videoContent;
        private readonly VideoFrameAlphaJoiner joiner;
        private readonly Scaler scaler;

	    /// <summary>
	    /// Reads the id from the content held by videoContent each time it is called.
	    /// </summary>
	    public Guid SourceId => videoContent.Get().SourceId;

		public int VideoStreamIndex => videoIndex;

		/// <summary>
		/// Nested finally blocks dispose the scaler, then the joiner, then the content, and each
		/// later step runs even if an earlier one throws.
		/// </summary>
		protected void Dispose(bool disposing)
        {
            if(disposing)
	        {
		        try
		        {
			        scaler.Dispose();
		        }
		        finally
		        {
			        try
			        {
				        joiner.Dispose();
			        }
			        finally
			        {
				        videoContent.Dispose();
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
