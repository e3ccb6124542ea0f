/*
 * Presents a still Image as a renderable over a time range by feeding it through a
 * StaticImageTexturePump, with or without an explicit aspect ratio.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model;

namespace Zaldaren.Replay.Platform
{
    internal class RenderableImage : RenderablePump
    {
		public RenderableImage(Image source, AspectRatio aspectRatio, TimeRange range) : base(new StaticImageTexturePump(source, aspectRatio), null, range, null)
		{
		}

		public RenderableImage(Image source, TimeRange range) : base(new StaticImageTexturePump(source), null, range, null)
		{
    	}

		/// <summary>
		/// Writes nothing through maxRms, so whatever value the caller placed there stays.
		/// </summary>
		public override unsafe void GetMaxAudioRms(float* maxRms)
		{
		}

		protected override void Dispose(bool disposing)
		{
		    if (!disposing)
		    {
		        base.Dispose(false);
		    }
		    else
		    {
		        try
		        {
		        }
		        finally
		        {
		            base.Dispose(true);
		        }
		    }
		}
	}
}
