/*
 * Serves as a base for capture devices that reads the DirectShow filter pointer, device id and
 * name from a wrapped filter source handle, and disposes that handle when the device is disposed.
 */
using System;
using Zaldaren.Replay.Model.Media.Capture;
using Interop;

namespace Zaldaren.Replay.Platform.Recorder
{
    internal abstract class CaptureDevice : ICaptureDevice
    {
        private readonly FilterSourceHandle m_camDevice;

        /// <summary>
        /// Returns the underlying DShow filter for this device
        /// </summary>
        public unsafe IBaseFilter* Filter
        {
            get
            {
				// Reads through op_MemberSelection on every access, so nothing is cached here; Id
				// and Name follow the same path.
				return m_camDevice.op_MemberSelection().Filter;
            }
        }

        public virtual string Id {
            get
            {
                return m_camDevice.op_MemberSelection().DeviceId;
            }
        }

        public virtual string Name {
            get
            {
                return m_camDevice.op_MemberSelection().Name;
            }
        }

        public override string ToString()
        {
            // Uses the virtual Name property, so a subclass that overrides Name also changes this
            // text.
            return Name;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
				{
				}
				finally
				{
                    ((IDisposable)m_camDevice).Dispose();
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
