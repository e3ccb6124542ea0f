/*
 * Bridges a native audio renderer filter to managed code. The native side calls Prepare with a raw
 * byte buffer, which is turned into a typed sample count and passed to the subclass's OnPrepare.
 * On dispose, the prepare callback is unhooked from the native filter before the filter object
 * itself is released.
 */
using System;
using Zaldaren.Drawing;
using Zaldaren.Model;

namespace Zaldaren.Replay.Platform
{
    unsafe abstract partial class ComposerAudioRendererFilterHandler : IDisposable
    {
        #region Fields

        readonly ChannelBase filter;
        PrepareDelegate _prepare;

        #endregion

        #region Properties

        public IBaseFilter* Filter
        {
            get
            {
                ComposerAudioRendererFilter* native = ((ChannelOwner)filter).get();
                // Returns the address 12 bytes past the native object, or null when no native
                // object is held.
                return native != null ? (IBaseFilter*)((byte*)native + 12) : null;
            }
        }

        #endregion

        #region Methods

        void Prepare(TimeSpan position, byte* targetBuffer, int targetBufferSize, void* abortHandle)
        {
            // Converts a byte size into an AudioSample count by dividing by four. For example,
            // 4096 bytes gives 1024 samples. The uint cast makes the shift unsigned.
            OnPrepare(position, (AudioSample*)targetBuffer, (int)((uint)targetBufferSize >> 2), abortHandle);
        }

        private void Shutdown()
        {
            // Passing null clears the callback on the native filter, so it stops calling into this
            // object.
            Module1.SetPrepare(((ChannelOwner)filter).get(), null);
        }
        protected abstract void OnPrepare(TimeSpan position, AudioSample* targetBuffer, int targetBufferCount, void* abortHandle);

        private delegate void PrepareDelegate(TimeSpan position, byte* targetBuffer, int targetBufferSize, void* abortHandle);
        #endregion

        #region Implementation of IDisposable

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Unhooks the callback before releasing the filter. The finally block ensures
                    // the filter is released even if unhooking throws.
                    Shutdown();
                }
                finally
                {
                    filter.Dispose();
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
