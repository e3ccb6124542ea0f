/*
 * Owns the objects used to turn video frames into textures: a scaler, a texture handle and a
 * critical-section object, which are released together on dispose. The texture-source pointer and
 * the texture format are plain values and are not released here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Drawing;

namespace Zaldaren.Replay.Platform
{
    internal class FrameToTexture : IDisposable
    {
        private readonly AspectRatio _aspectRatio;
        private readonly Scaler _videoProcessor;
        private IntPtr _textureSource;
        private readonly AutoCritSec _playerTexture;
        private readonly Interop.SafeTextureHandle _textureManager;
        private _D3DFORMAT _textureFormat;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Nested finally blocks dispose each member even if an earlier one throws.
                try
                {
                    _textureManager.Dispose();
                }
                finally
                {
                    try
                    {
                        _playerTexture.Dispose();
                    }
                    finally
                    {
                        _videoProcessor.Dispose();
                    }
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
