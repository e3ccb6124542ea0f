/*
 * Base for managed handlers that sit behind a native composer video renderer filter. Subclasses
 * supply OnPrepare, which receives a position and a native abort-event pointer, and OnPresent,
 * which receives whether playback is running. The native filter is reached through Filter and Pin.
 * Dispose(true) first calls Module1.eqw with the filter and two nulls, then disposes the filter
 * handle in a finally block so the handle is disposed even if that call throws.
 */
namespace Zaldaren.Replay.Platform
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Zaldaren.Drawing;

    internal abstract class ComposerVideoRendererFilterHandler : IDisposable
    {
        private readonly ComposerFilterHandle filter;
        private PrepareDelegate prepareCallback;
        private PresentDelegate presentCallback;

        protected abstract unsafe void OnPrepare(TimeSpan position, void* abortEvent);

        protected abstract void OnPresent([MarshalAs(UnmanagedType.U1)] bool isPlaying);

        private unsafe void ReleaseCallbacks()
        {
            Module1.eqw(this.filter.Get(), null, null);
        }

        public unsafe IBaseFilter* Filter
        {
            get
            {
                ComposerVideoRendererFilter* tptr = this.filter.Get();
                // A null filter yields a null IBaseFilter. Otherwise the address 12 bytes past the
                // start of the native object is returned.
                return (IBaseFilter*)(tptr == null ? null : ((byte*)tptr + 12));
            }
        }

        public unsafe IPin* Pin
        {
            get
            {
                return Module1.epd(this.filter.Get());
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseCallbacks();
                }
                finally
                {
                    this.filter.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private unsafe delegate void PrepareDelegate(TimeSpan position, void* abortEvent);

        private delegate void PresentDelegate([MarshalAs(UnmanagedType.U1)] bool isPlaying);
    }
}
