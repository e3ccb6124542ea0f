/*
 * Owns the screen capture handle and the webcam and microphone device lists, and exposes them
 * through the capture enumerator interface. Handlers for the change event are kept in a private
 * delegate. Disposal disposes every non-null device in both lists, empties the lists, and then
 * disposes the screen capture handle.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Replay.Model.Media.Capture;
using Interop;

namespace Zaldaren.Replay.Platform.Recorder {
	internal class CaptureDeviceEnumerator : ICaptureDeviceEnumerator, IDisposable {
		private EventHandler<EventArgs> deviceListChanged;
		private readonly VideoCaptureDeviceHandle screenCapture;
		private readonly List<IVideoCaptureDevice> webcams;
		private readonly List<IAudioCaptureDevice> microphones;

		public IVideoCaptureDevice ScreenCapture {
			// Each read goes through the handle's Get rather than a cached device.
			get { return screenCapture.Get(); }
		}

		public IEnumerable<IVideoCaptureDevice> Webcams {
			get { return webcams; }
		}

		public IEnumerable<IAudioCaptureDevice> Microphones {
			get { return microphones; }
		}

		public event EventHandler<EventArgs> DeviceListChanged {
			add { deviceListChanged += value; }
			remove { deviceListChanged -= value; }
		}

		private void Clear() {
			foreach (IVideoCaptureDevice webcam in webcams)
				if (webcam != null)
					webcam.Dispose();
			webcams.Clear();
			foreach (IAudioCaptureDevice microphone in microphones)
				if (microphone != null)
					microphone.Dispose();
			microphones.Clear();
		}

		#region IDisposable Members
		protected virtual void Dispose(Boolean disposing) {
			if (disposing) {
				try {
					Clear();
				} finally {
					// In a finally so the screen handle is released even when disposing a device
					// throws.
					screenCapture.Dispose();
				}
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
