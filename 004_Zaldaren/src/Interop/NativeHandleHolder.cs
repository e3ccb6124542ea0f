/*
 * Owns one AudioFrameRef: Get returns the held reference, and disposing the holder disposes that
 * reference when it is not null, so the holder's lifetime bounds the reference's.
 */
using System;
using Zaldaren.Replay.Platform;

namespace Interop
{
    /// <summary>
    /// Holds an <see cref="AudioFrameRef"/> and disposes it together with itself.
    /// </summary>
    internal class NativeHandleHolder : IDisposable
    {
        public NativeHandleHolder(AudioFrameRef _ptr)
        {
            ptr = _ptr;
        }


        public AudioFrameRef Get()
        {
            return ptr;
        }

        private void DestroyUnmanaged()
        {
            IDisposable t = ptr;
            if (t != null)
                t.Dispose();
        }


        protected virtual void Dispose(bool b)
        {
            // With b false nothing is released; only the disposing path touches the held
            // reference.
            if (b)
            {
                DestroyUnmanaged();
                
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private AudioFrameRef ptr;
    }
}
