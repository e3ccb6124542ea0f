using System;

namespace Zaldaren.Replay.Platform
{
	internal class FFmpegMuxReference : IDisposable
	{
		private FFmpegMux mux;

		public FFmpegMuxReference()
		{
		}

		private void Release()
		{
			if (!ReferenceEquals(mux, null))
			{
				FFmpegMux fFmpegMux = mux;
				fFmpegMux?.AdjustReferenceCount(-1);
				mux = null;
			}
		}

		public void Reset()
		{
			if (!ReferenceEquals(mux, null))
			{
				FFmpegMux fFmpegMux = mux;
				fFmpegMux?.AdjustReferenceCount(-1);
				mux = null;
			}
		}

		public void Reset(FFmpegMux newValue)
		{
			if (!ReferenceEquals(mux, newValue))
			{
				if (newValue != null)
				{
					newValue.AdjustReferenceCount(1);
				}
				FFmpegMux fFmpegMux = mux;
				fFmpegMux?.AdjustReferenceCount(-1);
				mux = newValue;
			}
		}

		public FFmpegMux Get()
		{
			return mux;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public static FFmpegMux op_MemberSelection(FFmpegMuxReference reference)
		{
			return reference.mux;
		}

		public static implicit operator FFmpegMux(FFmpegMuxReference reference)
		{
			return reference.mux;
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
	}
}
