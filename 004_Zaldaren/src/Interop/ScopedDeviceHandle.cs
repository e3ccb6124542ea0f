/*
 * Owns one VideoCaptureDevice and disposes it when the handle is disposed, unless release has
 * first handed the device back to the caller. op_MemberSelection exposes the device for calls
 * without transferring ownership. The device converts to IDisposable without a cast, so every
 * non-null device held here is disposed on the disposing path.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform.Recorder;

namespace Interop
{
	internal class ScopedDeviceHandle : IDisposable
	{
		private VideoCaptureDevice ptr;

		public ScopedDeviceHandle(VideoCaptureDevice _ptr)
		{
			this.ptr = _ptr;
		}

		[SpecialName]
		public VideoCaptureDevice op_MemberSelection()
		{
			return this.ptr;
		}

		/// <summary>
		/// After this call the handle holds null, so its own Dispose no longer affects the returned
		/// device and the caller must dispose it.
		/// </summary>
		public VideoCaptureDevice release()
		{
			VideoCaptureDevice result = this.ptr;
			this.ptr = null;
			return result;
		}

		private void DisposeDevice()
		{
			VideoCaptureDevice videoCaptureDevice = this.ptr;
			if (videoCaptureDevice != null)
			{
				IDisposable disposable = videoCaptureDevice;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// U1 marshals the bool as a single byte for native callers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private bool HasDevice()
		{
			return this.ptr != null;
		}

		/// <summary>
		/// Only the disposing path releases the device; with false nothing is touched.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				VideoCaptureDevice videoCaptureDevice = this.ptr;
				if (videoCaptureDevice != null)
				{
					IDisposable disposable = videoCaptureDevice;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}


}
