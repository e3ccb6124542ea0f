/*
 * Fixed-size 32-bit image whose pixels live in a native buffer it owns. It exposes the raw pointer
 * and can wrap the pixels in a GDI+ Bitmap.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.Drawing;

namespace Zaldaren.Replay.Platform
{
    internal class Thumbnail : IDisposable
    {
        private readonly Size _size;
        private readonly NativeArrayBuffer _memory;

        #region Public Properties

        public Size Size
        {
            get 
            { 
                return this._size; 
            }
        }

        public int Stride
        {
            get
            {
                // Rounds the byte width of a row up to a multiple of 4. Each pixel takes 4 bytes,
                // so rows are already aligned; a width of 5 gives (20 + 3) & ~3 = 20.
                return (_size.Width*4 + 3) & ~3;
            }
        }

        public unsafe PixelData* Data
        {
            get
            {
                return _memory.GetPointer();
            }
        }

        #endregion

        public unsafe Bitmap CreateBitmap()
        {
            // The Bitmap refers to this native memory instead of copying it, so the Bitmap must be
            // disposed before the thumbnail frees the buffer.
            var locked = new IntPtr(_memory.GetPointer());

            return new Bitmap(_size.Width, _size.Height, Stride, PixelFormat.Format32bppArgb, locked);
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._memory.Dispose();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
