/*
 * Extension methods for System.Drawing images covering display sizing, thumbnails, cropping,
 * resizing, conversion to and from bytes, WPF sources and streams, and saving to disk or streams.
 * Most methods that create a bitmap use the same pattern: a success flag is set just before
 * returning, and a finally block disposes the new bitmap if drawing threw, so the caller owns only
 * bitmaps that were actually returned. The screen DPI is read once, in the static constructor, and
 * used only by the parameterless DisplaySize. Saving to a file goes through a temporary file and
 * can be retried, and JPEG encoding falls back to a slower path when GDI+ fails.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Media.Imaging;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zaldaren.Configuration;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.InteropServices;

#nullable enable

namespace Zaldaren.Drawing
{
    /// <summary>
    /// Stateless apart from the cached screen DPI and the lazily found JPEG codec.
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// Horizontal and vertical screen DPI captured at type initialisation; they do not change
        /// if the display settings change later in the process.
        /// </summary>
        private static readonly int dpix;
        private static readonly int dpiy;

        /// <summary>
        /// Reads the logical pixels per inch from the screen device context, obtained with a null
        /// window handle, and always releases that context in the finally block even if a query
        /// throws.
        /// </summary>
        static ImageExtensions()
        {
            IntPtr hdc = user32.GetDC(IntPtr.Zero);

            try
            {
                dpix = gdi32.GetDeviceCaps(hdc, DeviceCap.LOGPIXELSX);
                dpiy = gdi32.GetDeviceCaps(hdc, DeviceCap.LOGPIXELSY);
            }

            finally
            {
                user32.ReleaseDC(IntPtr.Zero, hdc);
            }
        }

        /// <summary>The image's bounds in pixels.</summary>
        public static RectangleF GetBounds(this Image image)
        {
            var unit = GraphicsUnit.Pixel;
            return image.GetBounds(ref unit);
        }

        /// <summary>
        /// Display size for the DPI of the given Graphics surface.
        /// </summary>
        public static SizeF DisplaySize(this Image image, Graphics g)
        {
            return DisplaySize(image, g.DpiX, g.DpiY);
        }

        /// <summary>
        /// When DPI awareness is enabled the nominal 96 DPI is used, so the result is in logical
        /// units; otherwise the screen DPI cached at startup is used.
        /// </summary>
        public static SizeF DisplaySize(this Image image)
        {
            if (DpiAwareness.IsEnabled)
            {
                return DisplaySize(image, 96, 96);
            }
            else
            {
                return DisplaySize(image, dpix, dpiy);
            }
        }

        public static SizeF DisplaySize(this Image image, float dpiX, float dpiY)
        {
            // The larger of the two stored resolutions is used for both axes, so an image with
            // unequal resolutions keeps its pixel aspect ratio. For example, 300x200 pixels stored
            // at 150 DPI shown at 96 DPI gives 96*300/150 = 192 by 96*200/150 = 128.
            float dpi = Math.Max(image.HorizontalResolution, image.VerticalResolution);

            return new SizeF(dpiX * image.Width / dpi, dpiY * image.Height / dpi);
        }


        /// <summary>
        /// Used by SaveImageWithRetry: total attempts, and the pause after each failed attempt.
        /// </summary>
        private const int MaxFileSaveAttempts = 5;
        /// <summary>
        /// JPEG encoder found by MIME type on first use in SaveImageAsJpg, then reused.
        /// </summary>
        private static ImageCodecInfo? jpegCodecInfo;
        private static TimeSpan FileIORetryInterval => TimeSpan.FromMilliseconds(1000);


        /// <summary>
        /// Scales the image so that its larger side, measured in inches at its own resolution, maps
        /// to maxSize, then rounds and clamps each side to maxSize.
        /// </summary>
        public static Image GetThumbnailImage(this Image image, int maxSize)
        {
            float width = image.Width;
            float height = image.Height;
            SizeF drawArea = new SizeF(width / image.HorizontalResolution, height / image.VerticalResolution);

            // Scale factor that makes the limiting side exactly maxSize. For 1000x500 pixels at
            // 100 DPI the area is 10x5 inches, the factor is min(200/10, 200/5) = 20 with maxSize
            // 200, giving 200x100.
            float numCouldFit = Math.Min(maxSize / drawArea.Width, maxSize / drawArea.Height);

            drawArea.Width = Math.Max(1, drawArea.Width * numCouldFit);
            drawArea.Height = Math.Max(1, drawArea.Height * numCouldFit);

            width = ((int)Math.Min(Math.Round(drawArea.Width), maxSize));
            height = ((int)Math.Min(Math.Round(drawArea.Height), maxSize));

            // If either target side would be at least the source size, nothing is scaled and a
            // copy is returned. A 100x50 image at 100 DPI scales to 200x100 here, which is larger,
            // so it is copied.
            if (width >= image.Width || height >= image.Height)
            {
                //No need to resize - just return a copy
                if (image is Bitmap bitmap && bitmap.PixelFormat != PixelFormat.Format32bppArgb)
                {
                    // Convert to 32 bpp so we have Alpha Channel support
                    var clone = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
                    // Set only after drawing finishes, so the finally block disposes the clone
                    // when drawing throws and never when it is returned.
                    bool success = false;
                    try
                    {
                        using (var g = Graphics.FromImage(clone))
                        {
                            g.DrawImage(bitmap, new Rectangle(0, 0, clone.Width, clone.Height));
                        }
                        success = true;
                        return clone;
                    }
                    finally
                    {
                        if (!success)
                        {
                            clone.Dispose();
                        }
                    }
                }
                else
                {
                    // Non-bitmap images and bitmaps that are already 32bpp ARGB are copied through
                    // the Bitmap constructor.
                    return new Bitmap(image);
                }
            }
            else
            {
                if (image is Bitmap bitmap)
                {
                    // Bitmaps are scaled by FastResize to the rounded inch-based area, which was
                    // already at least one by one; other image types take the Graphics path below.
                    return bitmap.FastResize(Size.Round(drawArea));
                }

                width = Math.Max(width, 1);
                height = Math.Max(height, 1);
                var result = new Bitmap((int)width, (int)height, PixelFormat.Format32bppArgb);
                bool success = false;
                try
                {
                    using (var g = Graphics.FromImage(result))
                    {
                        // High quality settings are used because a thumbnail is a large reduction,
                        // where low quality sampling would cause aliasing.
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        g.CompositingQuality = CompositingQuality.HighQuality;

                        g.DrawImage(image, 0, 0, result.Width, result.Height);
                    }

                    success = true;
                    return result;
                }
                finally
                {
                    if (!success)
                    {
                        result.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the rectangle has no size or does not overlap the image at all;
        /// otherwise the crop is clamped to the image bounds.
        /// </summary>
        public static Image Crop(this Image image, Rectangle cropRectangle)
        {
            if (cropRectangle.Size.IsEmpty)
            {
                return null;
            }

            // Clamps the request to the image. For a 100x80 image and a crop at (90,70) of 20x20,
            // the result is (90,70) of 10x10, so the returned bitmap is 10x10.
            var destinationRectangle = Rectangle.Intersect(new Rectangle(Point.Empty, image.Size), cropRectangle);

            if (destinationRectangle.IsEmpty)
            {
                return null;
            }

            // The bitmap uses the constructor's default pixel format, not the source format.
            var result = new Bitmap(destinationRectangle.Width, destinationRectangle.Height);

            bool success = false;
            try
            {
                using (var g = Graphics.FromImage(result))
                    g.DrawImage(image, new Rectangle(Point.Empty, destinationRectangle.Size), destinationRectangle, GraphicsUnit.Pixel);


                success = true;
                return result;
            }
            finally
            {
                if (!success)
                {
                    result.Dispose();
                }
            }
        }

        /// <summary>
        /// Stretches the whole wrapped image to exactly width by height without keeping the aspect
        /// ratio; it mirrors the Image overload below, but builds a BitmapWrapper.
        /// </summary>
        public static BitmapWrapper? Resize(this ImageWrapper imageWrapper, int width, int height, InterpolationMode interpolationMode = InterpolationMode.HighQualityBicubic)
        {
            // Graphics.FromImage cannot draw onto indexed pixel formats, so the 1, 4 and 8 bpp
            // indexed formats, together with the numeric format listed here, are drawn into 32bpp
            // ARGB instead; other formats are kept.
            var pixelformat = imageWrapper.PixelFormat == PixelFormat.Format8bppIndexed || imageWrapper.PixelFormat == PixelFormat.Format4bppIndexed || imageWrapper.PixelFormat == PixelFormat.Format1bppIndexed || imageWrapper.PixelFormat == (PixelFormat)8207
                ? PixelFormat.Format32bppArgb : imageWrapper.PixelFormat;

            // A metafile's format is not usable for a raster target, so metafile sources always
            // get 32bpp ARGB.
            if ((Image)imageWrapper is Metafile)
            {
                pixelformat = PixelFormat.Format32bppArgb;
            }

            //We never want a height or width of 0 - this could cause a crash with drawing functions later or everything to appear black
            if (width == 0 || height == 0)
            {
                return null;
            }

            BitmapWrapper result = new BitmapWrapper(width, height, pixelformat);
            bool success = false;
            try
            {
                using (Graphics graphics = Graphics.FromImage((Image)result))
                {
                    graphics.SmoothingMode = SmoothingMode.HighQuality;
                    graphics.InterpolationMode = interpolationMode;
                    graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    GraphicsUnit gu = GraphicsUnit.Pixel;

                    // The source rectangle is the full image bounds in pixels, so every source
                    // pixel is mapped onto the destination rectangle.
                    graphics.DrawImage((Image)imageWrapper, new Rectangle(0, 0, width, height), imageWrapper.GetBounds(ref gu), GraphicsUnit.Pixel);
                }

                success = true;
                return result;
            }
            finally
            {
                if (!success)
                {
                    result.Dispose();
                }
            }
        }

        /// <summary>
        /// Converts an ImageSource to a bitmap.  Note that this does NOT check the image isn't already a bitmap so could cause quality loss 
        /// </summary>
        /// <param name="imageSource"></param>
        /// <returns></returns>
        public static Image? ImageSourceToImage(this System.Windows.Media.ImageSource imageSource)
        {
            // Only BitmapSource values can be encoded; other ImageSource kinds give null.
            if (imageSource is not BitmapSource bs)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                // A lossless PNG round trip in memory moves the WPF pixels into a GDI+ image.
                BitmapEncoder enc = new PngBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bs));
                enc.Save(stream);
                // The encoder leaves the position at the end; without rewinding, FromStream would
                // read nothing.
                stream.Seek(0, System.IO.SeekOrigin.Begin);

                using (var image = Image.FromStream(stream))
                {
                    // Image.FromStream needs its stream to stay open for the life of the image, so
                    // a copy detached from the stream is returned before both are disposed.
                    return new Bitmap(image);
                }
            }
        }

        /// <summary>
        /// Encodes an image as an array of bytes, defaulting the image format to PNG if not specified.
        /// </summary>
        public static byte[] ToByteArray(this Image image, ImageFormat? format = null)
        {
            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            using (var memoryStream = new MemoryStream())
            {
                // With no format given, the image's own RawFormat is requested, and PNG is passed
                // as the fallback encoder format.
                image.Save(memoryStream, ImagingHelper.FindEncoder(format ?? image.RawFormat, ImageFormat.Png), null);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Whether the image, encoded as <see cref="ToByteArray"/> does, takes no more than the
        /// given number of megabytes.
        /// </summary>
        public static bool IsImageSizeValid(this Image image, int maxSizeInMb, ImageFormat? format = null)
        {
            // The byte limit is computed in long arithmetic, so large limits do not overflow int;
            // 5 MB means 5 * 1024 * 1024 = 5,242,880 bytes. The image is fully encoded on each
            // call.
            return image.ToByteArray(format).LongLength <= maxSizeInMb * 1024L * 1024L;
        }

        /// <summary>
        /// The image encoded as <see cref="ToByteArray"/> does, as Base64 text.
        /// </summary>
        public static string ToByteString(this Image image, ImageFormat? format = null)
        {
            return Convert.ToBase64String(image.ToByteArray(format));
        }

        /// <summary>
        /// Create an image from an array of bytes.
        /// </summary>
        public static Image ToImage(this byte[] imageBytes)
        {
            // Null and empty arrays are rejected before GDI+ parses them.
            if (imageBytes == null || imageBytes.Length == 0)
            {
                throw new ArgumentException("Image bytes cannot be null or empty.", nameof(imageBytes));
            }

            using (var memoryStream = new MemoryStream(imageBytes))
            {
                // A Bitmap decoded from a stream depends on that stream, so an independent copy is
                // returned before the stream is disposed.
                using (var bitmap = new Bitmap(memoryStream))
                {
                    return new Bitmap(bitmap);
                }
            }
        }

        /// <summary>
        /// <see cref="ToImage"/> on a thread-pool thread.
        /// </summary>
        public static System.Threading.Tasks.Task<Image> ExtractImageAsync(byte[] imageBytes) =>
            System.Threading.Tasks.Task.Run(() => imageBytes.ToImage());

        /// <summary>
        /// Same as the ImageWrapper overload: indexed and metafile sources are drawn into 32bpp
        /// ARGB, a zero width or height returns null, and the whole image is stretched to the exact
        /// size given.
        /// </summary>
        public static Bitmap? Resize(this Image image, int width, int height, InterpolationMode interpolationMode = InterpolationMode.HighQualityBicubic)
        {
            var pixelformat = image.PixelFormat == PixelFormat.Format8bppIndexed || image.PixelFormat == PixelFormat.Format4bppIndexed || image.PixelFormat == PixelFormat.Format1bppIndexed || image.PixelFormat == (PixelFormat)8207
                ? PixelFormat.Format32bppArgb : image.PixelFormat;
            if (image is Metafile)
            {
                pixelformat = PixelFormat.Format32bppArgb;
            }

            bool success = false;
            //We never want a height or width of 0 - this could cause a crash with drawing functions later or everything to appear black
            if (width == 0 || height == 0)
            {
                return null;
            }

            Bitmap result = new Bitmap(width, height, pixelformat);

            try
            {
                using (Graphics graphics = Graphics.FromImage(result))
                {
                    graphics.SmoothingMode = SmoothingMode.HighQuality;
                    graphics.InterpolationMode = interpolationMode;
                    graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    GraphicsUnit gu = GraphicsUnit.Pixel;

                    graphics.DrawImage(image, new Rectangle(0, 0, width, height), image.GetBounds(ref gu), GraphicsUnit.Pixel);
                }

                success = true;
                return result;
            }
            finally
            {
                if (!success)
                {
                    result.Dispose();
                }
            }
        }

        /// <summary>
        /// Resize an image to a maximum size, maintaining aspect ratio.
        /// </summary>
        /// <param name="maxSize">The maximum size (width and height).</param>
        /// <param name="interpolationMode">Interpolation mode.</param>
        public static Bitmap? Resize(this Image image, int maxSize, InterpolationMode interpolationMode = InterpolationMode.HighQualityBicubic)
        {
            // The square maxSize by maxSize box is passed with the full source rectangle to
            // ShrinkImageToFit, whose result gives the final size; a zero side from it makes this
            // return null.
            var bounding = new Rectangle(0, 0, maxSize, maxSize);
            var source = new Rectangle(0, 0, image.Width, image.Height);
            source = DrawingHelper.ShrinkImageToFit(bounding, source, image);
            return Resize(image, source.Width, source.Height, interpolationMode);
        }

        public static bool TrySave(this Image image, string imagePath, System.Drawing.Imaging.ImageFormat format)
        {
            // The image is first written to a fresh temporary file, so the target is only replaced
            // once a full save has succeeded.
            string tempImagePath = System.IO.Path.Combine(Zaldaren.IO.PathHelper.GetOrCreateTempPath(), Zaldaren.IO.PathHelper.GetTempFileName());
            try
            {
                // Exceptions from Save are not caught here and reach the caller; the finally block
                // still tries to remove the temporary file.
                image.Save(tempImagePath, format);

                if (Zaldaren.IO.FileHelper.FileExists(imagePath))
                {
                    Zaldaren.IO.FileHelper.TryDelete(imagePath);
                }

                // The return value is the move's result, so false means the move step failed.
                return Zaldaren.IO.FileHelper.TryMove(tempImagePath, imagePath);
            }
            finally
            {
                // Runs on every path; after a successful move the temporary file is no longer at
                // this path.
                Zaldaren.IO.FileHelper.TryDelete(tempImagePath);
            }
        }

        public static bool SaveImageWithRetry(this Image image, string fileName, System.Drawing.Imaging.ImageFormat format)
        {
            // Paths over 260 characters are rejected before any attempt.
            Zaldaren.IO.PathHelper.ThrowIfPathIsTooLong(fileName, 260);

            // Up to MaxFileSaveAttempts attempts, sleeping one second after each failure,
            // including the last, so a complete failure blocks the thread for about five seconds.
            // An exception thrown by TrySave ends the loop at once.
            for (int i = 1; i <= MaxFileSaveAttempts; i++)
            {
                if (TrySave(image, fileName, format))
                {
                    return true;
                }
                else
                {
                    System.Threading.Thread.Sleep(FileIORetryInterval);
                }
            }

            return false;
        }

        public static void SaveAsJpg(this Image image, string fileName, long quality = 75)
        {
            Zaldaren.IO.PathHelper.ThrowIfPathIsTooLong(fileName, 260);

            // File.Create overwrites any existing file at this path.
            using (FileStream fs = System.IO.File.Create(fileName))
            {
                image.SaveAsJpg(fs, quality);
            }
        }

        public static void SaveAsJpg(this ImageWrapper imageWrapper, Stream stream, long quality = 75)
        {
            SaveAsJpg((Image)imageWrapper, stream, quality);
        }

        public static void SaveAsJpg(this Image image, Stream stream, long quality = 75)
        {
            SaveImageAsJpg(image, stream, quality);
        }

        //http://stackoverflow.com/a/9598232
        private static void SaveImageAsJpg(Image image, Stream stream, long quality = 75)
        {
            // JPEG quality is a single encoder parameter; the default is 75.
            using (EncoderParameter ep = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality))
            using (EncoderParameters eps = new EncoderParameters(1))
            {
                eps.Param[0] = ep;
                // The search runs only while no codec is cached; if no encoder has the JPEG MIME
                // type, the field stays null.
                if (jpegCodecInfo == null)
                {
                    foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
                    {
                        if (ici.MimeType == "image/jpeg")
                        {
                            jpegCodecInfo = ici;
                            break;
                        }
                    }
                }

                try
                {
                    // try fast path first
                    // but writing to unsound stream may fail
                    if (stream.CanSeek)
                    {
                        image.Save(stream, jpegCodecInfo, eps);
                    }
                    else
                    {

                        using (var mem = new MemoryStream(32 * 1024))
                        {
                            image.Save(mem, jpegCodecInfo, eps);
                            mem.Position = 0;
                            mem.CopyTo(stream);
                        }
                    }
                }
                catch
                {
                    // https://stackoverflow.com/questions/16539953/net-device-already-in-use
                    // https://channel9.msdn.com/Forums/Coffeehouse/Obscure-GDI-Error-with-Unigraphics
                    //do it the slow way
                    if (stream.CanSeek)
                    {
                        // Truncating to zero clears any partial output from the failed attempt,
                        // but it also discards any data that was already in the stream before this
                        // call.
                        stream.SetLength(0); // reset
                    }

                    // A fresh Bitmap copy is encoded on retry; if this also fails, the exception
                    // reaches the caller.
                    using (var tmpBmp = new Bitmap(image))
                    {
                        tmpBmp.Save(stream, jpegCodecInfo, eps);
                    }
                }
            }
        }

        public static ImageCodecInfo? FindEncoder(this Image image)
        {
            // Encoder for the image's own format, with PNG as the fallback.
            return ImagingHelper.FindEncoder(image.RawFormat, ImageFormat.Png);
        }

        public static void EncodeToStream(this Image image, Stream stream)
        {
            // The source format is kept except for JPEG, which is re-encoded as PNG so that saving
            // adds no further lossy compression.
            var imageFormat = image.RawFormat;
            //Never use JPEG - it is a lossy format
            if (imageFormat.Equals(ImageFormat.Jpeg))
            {
                imageFormat = ImageFormat.Png;
            }

            var imageFormatEncoder = ImagingHelper.FindEncoder(imageFormat, ImageFormat.Png);
            image.Save(stream, imageFormatEncoder, null);
        }

        public static PixelFormat GetPixelFormat(this BITMAPINFO_FLAT bitmapInfo)
        {
            // Maps the header bit count to a GDI+ format: 16 bits becomes RGB 555 and 32 bits
            // becomes RGB without alpha. Any other count, 4 included, throws.
            switch (bitmapInfo.bmiHeader_biBitCount)
            {
                case 1:
                    return PixelFormat.Format1bppIndexed;
                case 8:
                    return PixelFormat.Format8bppIndexed;
                case 16:
                    return PixelFormat.Format16bppRgb555;
                case 24:
                    return PixelFormat.Format24bppRgb;
                case 32:
                    return PixelFormat.Format32bppRgb;
            }

            throw new ArgumentOutOfRangeException();
        }

        public static bool IsGif(this Image image)
        {
            // Checks the format the image was decoded from, not its pixel format.
            return image.RawFormat.Equals(ImageFormat.Gif);
        }

        public static bool IsMetafile(this ImageCodecInfo imageCodecInfo)
        {
            // True for WMF and EMF encoders, compared by format GUID.
            return imageCodecInfo.FormatID == ImageFormat.Wmf.Guid || imageCodecInfo.FormatID == ImageFormat.Emf.Guid;
        }
    }
}
