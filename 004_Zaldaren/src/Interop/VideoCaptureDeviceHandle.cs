/*
 * Wraps an IVideoCaptureDevice so that disposing the handle also disposes the device, if one is
 * set. Get returns the device without giving up ownership.
 */
using System;
using Zaldaren.Replay.Model.Media.Capture;

namespace Interop
{
	internal class VideoCaptureDeviceHandle : IDisposable
	{
		private IVideoCaptureDevice _ptr;

		public VideoCaptureDeviceHandle(IVideoCaptureDevice _ptr)
		{
			this._ptr = _ptr;
		}

		public IVideoCaptureDevice Get()
		{
			return _ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				IVideoCaptureDevice current = _ptr;
				if (current != null)
					current.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
