using System;
using msclr;

namespace Zaldaren.Replay.Platform
{
	internal class AudioFrameReference2 : IDisposable
	{
		private IAudioFrame frame;

		public AudioFrameReference2()
		{
			frame = null;
		}

		private void Release()
		{
			if (!ReferenceEquals(frame, null))
			{
				IAudioFrame iAudioFrame = frame;
				iAudioFrame?.AdjustReferenceCount(-1);
				frame = null;
			}
		}

		public void Reset()
		{
			if (!ReferenceEquals(frame, null))
			{
				IAudioFrame iAudioFrame = frame;
				iAudioFrame?.AdjustReferenceCount(-1);
				frame = null;
			}
		}

		public void Reset(IAudioFrame newValue)
		{
			if (!ReferenceEquals(frame, newValue))
			{
				if (newValue != null)
				{
					newValue.AdjustReferenceCount(1);
				}
				IAudioFrame iAudioFrame = frame;
				iAudioFrame?.AdjustReferenceCount(-1);
				frame = newValue;
			}
		}

		public IAudioFrame Get()
		{
			return frame;
		}

		protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public AudioFrameReference2(IAudioFrame value)
		{
			Reset(value);
		}

		public AudioFrameReference2(AudioFrameReference2 other)
		{
			Reset(other.frame);
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public static IAudioFrame op_MemberSelection(AudioFrameReference2 reference)
		{
			return reference.frame;
		}
	}
}

namespace Interop
{
	internal partial class VideoStreamHandle : IDisposable
	{
		protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Zaldaren.Replay.Platform.FFmpegMux.VideoStream videoStream = stream;
				if (videoStream != null)
				{
					IDisposable disposable = videoStream;
					disposable?.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public VideoStreamHandle()
		{
			stream = null;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public Zaldaren.Replay.Platform.FFmpegMux.VideoStream op_MemberSelection()
		{
			return stream;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public string op_Implicit()
		{
			if (stream != null)
			{
				return _detail_class._safe_true;
			}
			return _detail_class._safe_false;
		}

		public void reset(Zaldaren.Replay.Platform.FFmpegMux.VideoStream _new_ptr)
		{
			Zaldaren.Replay.Platform.FFmpegMux.VideoStream videoStream = stream;
			if (videoStream != _new_ptr)
			{
				if (stream != null)
				{
					IDisposable disposable = videoStream;
					disposable?.Dispose();
				}
				stream = _new_ptr;
			}
		}
	}
	internal class AudioFramePoolHandle : IDisposable
	{
		private Zaldaren.Replay.Platform.AudioFramePool pool;

		public AudioFramePoolHandle()
		{
			pool = null;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public Zaldaren.Replay.Platform.AudioFramePool op_MemberSelection()
		{
			return pool;
		}

		public void reset(Zaldaren.Replay.Platform.AudioFramePool _new_ptr)
		{
			Zaldaren.Replay.Platform.AudioFramePool audioFramePool = pool;
			if (audioFramePool != _new_ptr)
			{
				if (audioFramePool != null)
				{
					IDisposable disposable = audioFramePool;
					disposable?.Dispose();
				}
				pool = _new_ptr;
			}
		}

		protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Zaldaren.Replay.Platform.AudioFramePool audioFramePool = pool;
				if (audioFramePool != null)
				{
					IDisposable disposable = audioFramePool;
					disposable?.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public bool op_LogicalNot()
		{
			return pool == null;
		}
	}
}
