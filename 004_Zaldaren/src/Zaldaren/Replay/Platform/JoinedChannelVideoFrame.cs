/*
 * Pairs a color video frame with a separate alpha frame covering the same time range, and presents
 * the pair as one IVideoFrame whose format, size, strides, data and range come from the color
 * frame. JoinedChannelVideoFramePool creates instances bound to a collector; they are filled with
 * Set, emptied in Deallocate and torn down in Dispose.
 */
using FFmpeg.AutoGen;
using System;
using System.Collections.Concurrent;
using Zaldaren;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model;

namespace Zaldaren.Replay.Platform
{
	internal sealed partial class JoinedChannelVideoFrame : PoolCounted<JoinedChannelVideoFrame>, IVideoFrame
	{
		private readonly FrameView colorFrame = new FrameView();
		private readonly FrameView alphaFrame = new FrameView();

		public void Set(IVideoFrame color, IVideoFrame alpha)
		{
			// Mismatched ranges throw before either view is touched, so a failed Set keeps the
			// frames held before.
			RationalTimeRange colorRange = alpha.Range;
			if (color.Range != colorRange)
			{
				throw new ArgumentException("Frame presentation times don't match");
			}

			colorFrame.Reset(color);
			alphaFrame.Reset(alpha);
		}

		public unsafe AVPixelFormat Format { get { return colorFrame.Get().Format; } }
		public Size Size { get { return colorFrame.Get().Size; } }
		public unsafe int* Stride { get { return colorFrame.Get().Stride; } }
		public unsafe void** Data { get { return colorFrame.Get().Data; } }
		public IVideoFrame AlphaFrame { get { return alphaFrame.Get(); } }

		/// <summary>
		/// Range is read from the color frame only; Set guarantees it equals the alpha frame's
		/// range.
		/// </summary>
		public RationalTimeRange Range { get { return colorFrame.Get().Range; } }

		/// <summary>
		/// Both views are emptied before base deallocation runs, so a deallocated object holds no
		/// frames.
		/// </summary>
		protected sealed override void Deallocate()
		{
			colorFrame.Reset();
			alphaFrame.Reset();

			base.Deallocate();
		}

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
	            // The nested finally blocks make sure both views are disposed even when the base
	            // dispose or the alpha view's dispose throws.
	            try
	            {
		            base.Dispose(true);
	            }
	            finally
	            {
		            try
		            {
			            alphaFrame.Dispose();
		            }
		            finally
		            {
			            colorFrame.Dispose();
		            }
	            }
            }
            else
            {
	            base.Dispose(false);
            }
        }
    }

	internal class JoinedChannelVideoFramePool : CountedPool<JoinedChannelVideoFrame>
	{
		public JoinedChannelVideoFramePool(int limit) : base(limit) { }

		/// <summary>
		/// Each new frame is bound to the collector that the base pool supplies.
		/// </summary>
		protected override JoinedChannelVideoFrame Create(IPoolCountedCollector<JoinedChannelVideoFrame> collector)
		{
			return new JoinedChannelVideoFrame(collector);
		}
	}
}
