/*
 * Adds a MagickImageFactory.Create overload for a GDI+ Bitmap. It encodes the bitmap into a memory
 * stream and lets ImageMagick decode it. BMP, GIF, Icon, JPEG, PNG and TIFF keep their original
 * encoding; any other RawFormat, such as an in-memory bitmap, is saved as BMP.
 */
using System.Drawing;
using System.Drawing.Imaging;
using ImageMagick;
using ImageMagick.Factories;
using System.IO;

namespace Zaldaren.Design
{
    internal static class MagickImageExtensions
    {
        public static IMagickImage<byte> Create(this MagickImageFactory self, Bitmap bitmap)
        {
            using (MemoryStream bitmapStream = new MemoryStream())
            {
                bitmap.Save(bitmapStream, IsSupportedImageFormat(bitmap.RawFormat) ? bitmap.RawFormat : ImageFormat.Bmp);

                // Saving leaves the stream at its end, so without rewinding the factory would read
                // nothing.
                bitmapStream.Position = 0;

                // The image is decoded here, before the using block disposes the stream.
                return self.Create(bitmapStream);
            }
        }

        private static bool IsSupportedImageFormat(ImageFormat format)
        {
            // Formats are matched by Guid.
            if (format.Guid.Equals(ImageFormat.Bmp.Guid)) return true;
            if (format.Guid.Equals(ImageFormat.Gif.Guid)) return true;
            if (format.Guid.Equals(ImageFormat.Icon.Guid)) return true;
            if (format.Guid.Equals(ImageFormat.Jpeg.Guid)) return true;
            if (format.Guid.Equals(ImageFormat.Png.Guid)) return true;
            if (format.Guid.Equals(ImageFormat.Tiff.Guid)) return true;
            return false;
        }
    }
}
