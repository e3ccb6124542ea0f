/*
 * Reads the head of the frame buffer for a video stream, either as its start time or as a
 * FrameView. At end of stream, the "OrLast" variant returns the last popped frame instead.
 * Disposal chains the stream teardown with the scaler, frame pool and decode frame, each in its
 * own finally block.
 */
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
	class FFmpegVideoStream : FFmpegStreamBase, IFFmpegVideoStream
	{
		private void Close()
		{

		}

		private readonly VideoStreamInfo info;

		public virtual VideoStreamInfo Info
		{
			get { return info; }
		}

		private readonly AutoAVFrame decodedFrame = new AutoAVFrame();
		private readonly VideoFramePool pool;
		private readonly Scaler scaler;

		public override void FlushBuffer(RationalTime newBegin)
		{
			base.FlushBuffer(newBegin);
		}

		public override RationalTime GetCurrentFrameBegin()
		{
			QueuedFrame head;
			BufferHead(out head);
			try
			{
				// NaN means no head frame is available: either the buffer is empty or its head is
				// the end-of-stream marker.
				return head.Get() == null ? RationalTime.NaN : head.Get().Range.Begin;
			}
			finally
			{
				head.Dispose();
			}
		}

		public virtual void GetCurrentFrame(ref FrameView previous)
		{
			QueuedFrame head;
			BufferHead(out head);
			try
			{
				// When the head is empty, the view is built from a null frame.
				FrameView tmp = new FrameView(head.Get());
				previous = tmp;
			}
			finally
			{
				head.Dispose();
			}
		}

		public virtual void GetCurrentFrameOrLast(ref FrameView previous)
		{
			QueuedFrame head;
			BufferHeadOrLast(out head);
			try
			{
				FrameView tmp = new FrameView(head.Get());
				previous = tmp;
			}
			finally
			{
				head.Dispose();
			}
		}

		/// <summary>
		/// The nested finally blocks make every resource below run its Dispose even if an earlier
		/// step throws. The base class is disposed first, and then the scaler, the pool and the
		/// decode frame in that order.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					Close();
				}
				finally
				{
					try
					{
						base.Dispose(true);
					}
					finally
					{
						try
						{
							scaler.Dispose();
						}
						finally
						{
							try
							{
								pool.Dispose();
							}
							finally
							{
								decodedFrame.Dispose();
							}
						}
					}
				}
			}
			else base.Dispose(false);
		}
	}
}
