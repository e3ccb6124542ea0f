/*
 * Shares a 32-bit ARGB pixel buffer between processes through a named memory-mapped file. One
 * constructor creates a new mapping under a fresh name and describes it in Handle. The other opens
 * an existing mapping from a handle received elsewhere. GetBitmap returns a Bitmap drawn over the
 * mapped memory itself, so that Bitmap is usable only until Dispose releases the view and the
 * file.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.MemoryMappedFiles;

namespace Zaldaren.Capture.Model
{
    public class MemoryMappedBitmap : IDisposable
    {
        public readonly MemoryMappedBitmapHandle Handle;

        readonly MemoryMappedFile file;
        readonly MemoryMappedViewAccessor accessor;

        public MemoryMappedBitmap(int width,
                                  int height,
                                  PixelFormat pixelFormat)
        {
            // Only this format is accepted because the capacity and stride below assume exactly 4
            // bytes per pixel.
            if (pixelFormat != PixelFormat.Format32bppArgb)
            {
                throw new ArgumentException(
                    $"{nameof(MemoryMappedBitmap)} supports Format32bppArgb");
            }

            Handle = new MemoryMappedBitmapHandle
                     {
                         Name = Connection.NewBitmapName(),
                         Width = width,
                         Height = height,
                         PixelFormat = pixelFormat
                     };

            // Capacity is 4 bytes per pixel with no padding; a 640 by 480 image needs 1,228,800
            // bytes.
            file = MemoryMappedFile.CreateNew(Handle.Name,
                                              width * height * 4);

            accessor = file.CreateViewAccessor();
        }

        public MemoryMappedBitmap(MemoryMappedBitmapHandle handle)
        {
            // Record struct equality compares all four fields, so only a handle identical to Null
            // is rejected here.
            if (handle == MemoryMappedBitmapHandle.Null)
            {
                throw new ArgumentNullException(nameof(handle));
            }

            Handle = handle;
            file = MemoryMappedFile.OpenExisting(handle.Name);
            accessor = file.CreateViewAccessor();
        }

        public Bitmap GetBitmap()
        {
            IntPtr pointer;
            unsafe
            {
                byte* tmp = default;
                // The pointer is taken only to learn the view's base address for the Bitmap below.
                accessor.SafeMemoryMappedViewHandle.AcquirePointer(ref tmp);
                pointer = (IntPtr)tmp;
                // The accessor keeps the view mapped until Dispose, so the pointer stays valid.
                accessor.SafeMemoryMappedViewHandle.ReleasePointer();
            }

            if (pointer == IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }

            // Width, height and format come from the handle rather than the mapping size; the
            // stride of Width times 4 matches the creating constructor's layout.
            return new Bitmap(Handle.Width,
                              Handle.Height,
                              Handle.Width * 4,
                              Handle.PixelFormat,
                              pointer);
        }

        public void Dispose()
        {
            // The accessor's view is released before the file that backs it.
            accessor.Dispose();
            file.Dispose();
        }
    }
}
