using System;
using Zaldaren.Replay.Platform;

namespace msclr
{
    /// <summary>
    /// Owns one texture (auto_handle): reset disposes the one held and keeps the new one; Dispose
    /// disposes it.
    /// </summary>
    internal class TextureHandle : IDisposable
    {
        private ITexture texture;

        public ITexture get()
        {
            return texture;
        }

        public void reset(ITexture value)
        {
            ITexture old = texture;
            if (old != value)
            {
                old?.Dispose();
                texture = value;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                texture?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
