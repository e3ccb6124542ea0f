/*
 * Buffers decoded video frames in a first-in, first-out queue and tracks the start time of the
 * current frame, with a null entry marking end of stream. Subclasses fill the queue through
 * EnqueueBufferData and EndOfStream. TryAdvance moves through the queue to a requested position by
 * popping frames that end at or before it. Each popped frame is kept in lastFrame, and the cursor
 * moves to that frame's end. FlushBuffer empties the queue and sets the cursor to a new start.
 */
using System;
using System.Collections.Generic;
using Interop;

namespace Zaldaren.Replay.Platform
{
	internal abstract class BufferedFrameSource : IDisposable
	{
		/// <summary>
		/// Start time of the queue's head frame; PopCurrentFrame moves it to the end of each frame
		/// it pops.
		/// </summary>
		private RationalTime frameBegin = RationalTime.Zero;
		private readonly Queue<QueuedFrame> frames = new Queue<QueuedFrame>();
		/// <summary>
		/// Holds the most recently popped frame so BufferHeadOrLast can still return it once the
		/// end-of-stream marker is reached.
		/// </summary>
		private readonly QueuedFrame lastFrame = new QueuedFrame();

		public abstract RationalTime GetCurrentFrameBegin();
		
		private void DisposeFrames()
		{
			FlushBuffer(RationalTime.Zero);
		}

		public virtual void FlushBuffer(RationalTime newBegin)
		{
			if (0 < frames.Count)
			{
				do
				{
					var frame = frames.Dequeue();
					if (frame != null) frame.Dispose();
				}
				while (0 < frames.Count);
			}

			this.lastFrame.Reset();
			frameBegin = newBegin;
		}

		public virtual void EndOfStream()
		{
			// A null entry is the end-of-stream marker; EnqueueBufferData rejects null, so only
			// this method adds one.
			frames.Enqueue(null);
		}

		/// <summary>
		/// The sign of the result tells the caller where the position falls. A negative result
		/// means the position is before the current frame, -1 tick means end of stream, zero means
		/// the position lies inside the head frame, and a positive result means the buffer ran out.
		/// </summary>
		public virtual RationalTime TryAdvance(RationalTime position)
		{
			QueuedFrame head = null;

			if (position < RationalTime.Zero) throw new ArgumentOutOfRangeException("position", "Position can't be negative");
			if (position < frameBegin)
			{
				// For example, with frameBegin 2s and position 1.5s, this returns -0.5s.
				return position - frameBegin;
			}

			if (0 < frames.Count)
			{
				do
				{
					this.BufferHead(out head);
					try
					{
						if (head.Get() == null) return RationalTime.FromTicks(-1);
						else if (position < head.Get().Range.End) return RationalTime.Zero;
						// The head ends at or before the position, so it is popped and the loop
						// checks the next frame.
						PopCurrentFrame();
					}
					finally
					{
						head.Dispose();
					}
				}
				while (0 < frames.Count);
			}

			RationalTime oneFrameLater = RationalTime.FromTicks(1);
			// The extra tick keeps the result positive even when position equals frameBegin, so it
			// cannot be read as "inside the head frame".
			return position - frameBegin + oneFrameLater;
		}

		public virtual void PopCurrentFrame()
		{
			if (frames.Count != 0)
			{
				using (var head = new AutoReleaseHandle(this.frames.Dequeue()))
					if (head.get() == null) EndOfStream();
					else
					{
						this.lastFrame.Reset(head.get().Get());
						frameBegin = this.lastFrame.Get().Range.End;
					}
			}
		}

		protected void BufferHead(out QueuedFrame head)
		{
			if (frames.Count == 0) head = new QueuedFrame(); // empty buffer - beyond end
			else if (frames.Peek() == null) head = new QueuedFrame(); // empty buffer at stream end
			else head = new QueuedFrame(frames.Peek());
		}

		protected void BufferHeadOrLast(out QueuedFrame head)
		{
			if (frames.Count == 0) head = new QueuedFrame(); // empty buffer - beyond end
			else if (frames.Peek() == null) head = new QueuedFrame(lastFrame); // QueuedFrame of last frame at stream end
			else head = new QueuedFrame(frames.Peek());
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeFrames();
				}
				finally
				{
					this.lastFrame.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected void EnqueueBufferData(VideoFrame data)
		{
			if (data == null) throw new ArgumentNullException("data");
			frames.Enqueue(new QueuedFrame(data));
		}
	}
}
