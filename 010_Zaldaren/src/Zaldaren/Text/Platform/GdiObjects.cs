/*
 * Wraps GDI object handles in disposable classes that share one base. Each subclass supplies its
 * handle, and disposing calls DeleteObject only when that handle is nonzero. DIBitmap sets no
 * handle, so disposing it does nothing unless a handle is written through Handle.
 */
using System;
using System.Drawing;

namespace Zaldaren.Text.Platform
{
    internal abstract class GdiObject : IDisposable
    {
        protected IntPtr handle;

        protected GdiObject()
        {
        }

        protected GdiObject(IntPtr handle)
        {
            this.handle = handle;
        }

        /// <summary>
        /// Returns a reference to the stored field, so native calls can read or replace the handle
        /// in place.
        /// </summary>
        internal ref IntPtr Handle
        {
            get { return ref handle; }
        }

        public void Dispose()
        {
            if (handle != IntPtr.Zero)
            {
                NativeMethods.DeleteObject(handle);
            }
        }
    }

    internal sealed class PenHandle : GdiObject
    {
        internal PenHandle(IntPtr pen) : base(pen)
        {
        }
    }

    internal sealed class FontHandle : GdiObject
    {
        internal FontHandle(IntPtr font) : base(font)
        {
        }

        /// <summary>
        /// Deletes any current handle before storing the new one, then returns the same instance so
        /// calls can chain.
        /// </summary>
        internal FontHandle Assign(IntPtr newHandle)
        {
            if (handle != IntPtr.Zero)
            {
                NativeMethods.DeleteObject(handle);
            }
            handle = newHandle;
            return this;
        }
    }

    internal sealed class BitmapHandle : GdiObject
    {
        internal BitmapHandle(IntPtr bitmap) : base(bitmap)
        {
        }
    }

    internal sealed class BrushHandle : GdiObject
    {
        internal BrushHandle(IntPtr brush) : base(brush)
        {
        }
    }

    internal sealed class DIBitmap : GdiObject
    {
    }

    internal sealed class SolidBrush : GdiObject
    {
        internal SolidBrush(Color color)
        {
            byte red = color.R;
            byte green = color.G;
            byte blue = color.B;
            // Packs the colour as a COLORREF with red in the low byte, green in the next and blue
            // in the third. For example, red 255, green 128 and blue 0 gives 0x0080FF.
            handle = NativeMethods.CreateSolidBrush((uint)green << 8 | (uint)blue << 16 | red);
        }
    }
}
