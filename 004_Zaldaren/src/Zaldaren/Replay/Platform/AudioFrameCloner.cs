/*
 * Holds a frame size and a pooled audio frame handle, and releases that handle when disposed
 * through the standard Dispose pattern.
 */
using System;
using Zaldaren.Replay.Model.Media;
using Interop;


namespace Zaldaren.Replay.Platform
{
    internal class AudioFrameCloner : IDisposable
    {
        private readonly int m_FrameSize;
        private readonly AudioFramePoolHandle m_audioClone;

        #region IDisposable members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releasing the handle inside finally means it is disposed even if the try block
                // throws.
                try
				{
				}
				finally
				{
                    ((IDisposable)m_audioClone).Dispose();
				}
            }
        }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
        #endregion

    }
}
