/*
 * Names a shared bitmap mapping and records its size and pixel format; compared by value, with
 * Null as the empty sentinel.
 */
using System.Drawing.Imaging;

namespace Zaldaren.Capture.Model
{
    public record struct MemoryMappedBitmapHandle
    {
        public static MemoryMappedBitmapHandle Null =
            new MemoryMappedBitmapHandle
            {
                Name = default, Height = 0, Width = 0,
                PixelFormat = PixelFormat.Undefined
            };

        public string Name;

        public int Width;

        public int Height;

        public PixelFormat PixelFormat;
    }
}
