using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Zaldaren.DataModel
{
    /// <summary>
    /// Helpers the models use for part and media keys, float compares and thumbnails. The keys are
    /// the same as Zaldaren.Design.DataModelExtensions gives, so both sides name a part alike.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Only the first 8 bytes of the GUID are used, written in base 62.
        /// </summary>
        public static string UniqueKey(this Guid value) => Base62ToString(BitConverter.ToInt64(value.ToByteArray(), 0));

        public static string MediaReferenceKey(this Guid value) => "R" + UniqueKey(value);

        public static bool FloatingPointEqual(this float leftValue, float rightValue, double epsilon = 1e-5)
        {
            if (leftValue == rightValue)
            {
                return true;
            }

            var delta = Math.Abs(leftValue - rightValue);
            if (leftValue == 0 || rightValue == 0 || delta < float.MinValue)
            {
                return delta < epsilon * float.MinValue;
            }

            return delta / Math.Min(Math.Abs(leftValue) + Math.Abs(rightValue), float.MaxValue) < epsilon;
        }

        /// <summary>
        /// True when a 32-bit ARGB bitmap has a pixel with alpha below 255 inside the padding;
        /// other images have no transparency.
        /// </summary>
        public static bool HasTransparency(this Image image, int padding = 0)
        {
            if (image is not Bitmap { PixelFormat: PixelFormat.Format32bppArgb or PixelFormat.Format32bppPArgb } bitmap)
            {
                return false;
            }

            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                var row = new byte[bitmap.Width * 4];
                for (var y = padding; y < bitmap.Height - (padding * 2); y++)
                {
                    Marshal.Copy(data.Scan0 + (data.Stride * y), row, 0, row.Length);
                    for (var x = padding * 4; x < (bitmap.Width - (padding * 2)) * 4; x += 4)
                    {
                        if (row[x + 3] != byte.MaxValue)
                        {
                            return true;
                        }
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            return false;
        }

        /// <summary>
        /// Writes the image as JPEG at the given quality (0 to 100).
        /// </summary>
        public static void SaveImageAsJpg(this Image image, Stream stream, long quality = 75)
        {
            var jpegCodecInfo = ImageCodecInfo.GetImageEncoders().First(codec => codec.MimeType == "image/jpeg");
            using (var parameter = new EncoderParameter(Encoder.Quality, quality))
            using (var parameters = new EncoderParameters(1))
            {
                parameters.Param[0] = parameter;
                image.Save(stream, jpegCodecInfo, parameters);
            }
        }

        private static string Base62ToString(long value)
        {
            var d = Math.DivRem(value, 62, out var r);
            return d > 0 ? Base62ToString(d) + ValToChar(r) : ValToChar(r).ToString();
        }

        private static char ValToChar(long value)
        {
            if (value > 9)
            {
                var i = 65 + (int)(value - 10);
                if (i > 90)
                {
                    i += 6;
                }

                return (char)i;
            }

            return value.ToString()[0];
        }
    }
}
