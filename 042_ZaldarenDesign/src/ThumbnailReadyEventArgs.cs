/*
 * Event payload that carries a slide thumbnail plus caller-supplied state. Dispose() and the
 * finalizer both route through Dispose(bool), which only marks the instance disposed. Dispose()
 * suppresses finalization, so that path runs once.
 */
using System;
using System.Security.Cryptography;
using Zaldaren.Model;
using Zaldaren.Resources;
using DocumentFormat.OpenXml.Packaging;

namespace Zaldaren.Design
{
    public sealed class ThumbnailReadyEventArgs : EventArgs, IDisposable
    {
        private bool disposed;

        public object AsyncState { get; set; }

        public SlideThumbnail Thumbnail { get; set; }

        public ThumbnailReadyEventArgs() { }

        public ThumbnailReadyEventArgs(object asyncState) => AsyncState = asyncState;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
            }

            disposed = true;
        }

        ~ThumbnailReadyEventArgs() => Dispose(false);
    }
}
