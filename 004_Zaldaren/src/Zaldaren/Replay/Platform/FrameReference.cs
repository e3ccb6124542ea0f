/*
 * Holds one counted reference to a JoinedChannelVideoFrame. A frame gets AdjustReferenceCount(1)
 * when stored and AdjustReferenceCount(-1) when it is replaced, reset or disposed, so each holder
 * owns exactly one count on its current frame.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Zaldaren;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model;

namespace Zaldaren.Replay.Platform
{
	internal class FrameReference : IDisposable
	{
		private JoinedChannelVideoFrame value;
		/// <summary>
		/// Copying takes its own count on the other holder's frame, so each of the two holders must
		/// release it separately.
		/// </summary>
		public FrameReference(FrameReference other)
		{
			this.Reset(other.value);
		}

		public FrameReference()
		{
		}

		private void ReleaseValue()
		{
			if (!ReferenceEquals(value, null))
			{
				value?.AdjustReferenceCount(-1);
				value = null;
			}
		}

		public void Reset()
		{
			if (!ReferenceEquals(value, null))
			{
				value?.AdjustReferenceCount(-1);
				value = null;
			}
		}

		/// <summary>
		/// The identity check skips resets to the frame already held. Otherwise the new frame is
		/// counted up before the old one is counted down. Null is accepted on either side, so
		/// Reset(null) acts like Reset().
		/// </summary>
		public void Reset(JoinedChannelVideoFrame newValue)
		{
			if (!ReferenceEquals(value, newValue))
			{
				newValue?.AdjustReferenceCount(1);
				value?.AdjustReferenceCount(-1);
				value = newValue;
			}
		}

		public JoinedChannelVideoFrame Get()
		{
			return value;
		}

		[SpecialName]
		public static JoinedChannelVideoFrame op_MemberSelection(FrameReference reference)
		{
			return reference.value;
		}

		public static implicit operator JoinedChannelVideoFrame(FrameReference reference)
		{
			return reference.value;
		}

		public FrameReference(JoinedChannelVideoFrame value) { this.Reset(value); }

		/// <summary>
		/// Only the disposing path releases the count; a call with disposing false leaves the count
		/// untouched.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				ReleaseValue();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
