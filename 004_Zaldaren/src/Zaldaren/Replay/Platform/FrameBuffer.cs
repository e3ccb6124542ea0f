using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Replay.Model;
using Zaldaren.Collections.Generic;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Interop;

namespace Zaldaren.Replay.Platform
{
	/// <summary>
	/// Frame queue where a null entry marks end of stream. m_position is the end of the last popped
	/// frame, and bigAudioFrame holds that frame.
	/// </summary>
	abstract class FrameBuffer : IDisposable
	{
		#region Public Methods

		/// <summary>
		/// Effectively clears the cache buffer and updates the position.
		/// Any data stored is discarded and all objects returned become invalid.
		/// </summary>
		/// <param name="newBegin"></param>
		public virtual void FlushBuffer(RationalTime newBegin)
		{
			while (m_buffer.Count > 0)
			{
				// Disposes each frame reference as it leaves the queue. A null end marker is
				// passed over by using.
				using (var node = m_buffer.Dequeue())
				{
					// Dispose of any valid buffers in the cache

				}
			}

			// Reset the big AudioFrame
			bigAudioFrame.Reset();

			m_position = newBegin;
		}

		/// <summary>
		/// Tells the frame cache that the end of stream has been reached.
		/// </summary>
		public virtual void EndOfStream()
		{
			// A null node marks the end of the stream; the cache does not advance past it
			m_buffer.Enqueue(null);
		}

		/// <summary>
		/// Attempts to advance to the given position within the media stream.
		/// </summary>
		/// <param name="position">Position in stream to attempt advancing to.</param>
		/// <returns>How far off the given position was from the actual position: negative if behind it, -1 tick at the stream end, 0 if position was reachable, otherwise how far past the buffered frames it lies.</returns>
		public virtual RationalTime TryAdvance(RationalTime position)
		{
			AudioFrameRef head = null;

			if (position < RationalTime.Zero)
				throw new ArgumentOutOfRangeException("position", "Position can't be negative");

			// With m_position at 5 s, asking for 3 s returns -2 s.
			if (position < m_position)
				return position - m_position;                                   // Behind current buffer position so just X it

			if (m_buffer.Count > 0)                                             // Got some bufferz to process...
			{
				// Catch up with buffer to get to the desired position
				do
				{
					// Get a reference to the head of the buffer
					get_BufferHead(ref head);

					// See if we can pop this frame off
					using (head)
					{
						// The end marker is at the head.
						if (head.Get() == null)
							return RationalTime.FromTicks(-1);
						else
							if (position < head.Get().Range.End)
								return RationalTime.Zero;

						PopCurrentFrame();  // <= Invalidates the head reference!!!
					}
				} while (m_buffer.Count > 0);
			}

			// Don't have enough frames buffered to reach that position, so life must suck

			RationalTime offset = RationalTime.FromTicks(1);

			// Can't advance that far, how many frames off?
			return position - m_position + offset;
		}

		/// <summary>
		/// Removes the head element in the buffer and advances the frame cache.
		/// </summary>
		public virtual void PopCurrentFrame()
		{
			if (m_buffer.Count != 0)
			{
				using (NativeHandleHolder holder = new NativeHandleHolder(m_buffer.Dequeue()))
				{
					AudioFrameRef frame = holder.Get();

					// Popping the end marker queues a new one, so the marker stays in the buffer.
					if (frame == null)
						EndOfStream();

					else
					{
						// bigAudioFrame takes the popped frame before the holder is disposed.
						bigAudioFrame.Reset(holder.Get().Get());

						RationalTimeRange timeRange = bigAudioFrame.Get().Range;

						// Update position
						m_position = timeRange.End;
					}
				}
			}
		}

		/// <summary>
		/// Returns the position of the next frame to be retrieved from the cache.
		/// </summary>
		/// <returns>The position of the next frame.</returns>
		public abstract RationalTime GetCurrentFrameBegin();

		#endregion

		#region Protected Methods

		/// <summary>
		/// Queues this AudioFrame in the buffer.
		/// </summary>
		/// <param name="data">The data to queue.</param>
		protected void EnqueueBufferData(AudioFrame data)
		{
			if (data == null)
				throw new ArgumentNullException("data");

			// Got some data, store it

			m_buffer.Enqueue(new AudioFrameRef(data));
		}

		/// <summary>
		/// Gives an empty reference when the buffer is empty or the end marker is at the head. The
		/// caller disposes the result.
		/// </summary>
		protected void get_BufferHead(ref AudioFrameRef result)
		{
			switch (m_buffer.Count)
			{
				case 0:

					result = new AudioFrameRef();
					return;
				default:
					if (m_buffer.Peek() == null)
					{
						result = new AudioFrameRef();
						return;
					}
					result = new AudioFrameRef(m_buffer.Peek());
					return;
			}
		}

		protected void get_BufferHeadOrLast(ref AudioFrameRef result)
		{
			switch (m_buffer.Count)
			{
				case 0:

					result = new AudioFrameRef();
					return;
				default:
					if (m_buffer.Peek() == null)
					{
						// At the end marker, the last popped frame is returned instead of an empty
						// reference.
						result = new AudioFrameRef(bigAudioFrame);
						return;
					}

					result = new AudioFrameRef(m_buffer.Peek());
					return;
			}
		}

		#endregion

		#region Overrides

		void Cleanup()
		{
			FlushBuffer(RationalTime.Zero);
		}

		/// <summary>
		/// Flushes the queued frames first, then releases the last popped frame.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Cleanup();
				}
				finally
				{
					this.bigAudioFrame.Dispose();
				}
			}
		}

		#endregion


		RationalTime m_position = new RationalTime();
		readonly Queue<AudioFrameRef> m_buffer = new Queue<AudioFrameRef>();
		readonly AudioFrameRef bigAudioFrame = new AudioFrameRef();

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
