/*
 * Holds an error-notification subject and a subscription, which Dispose releases and sets to null,
 * so a second Dispose is harmless. Private helpers compute an MD5 digest of a bitmap's raw pixel
 * buffer as Base64 text. They also write a PNG copy of a bitmap to a temporary folder, named after
 * an identifier.
 */
using System;
using System.Drawing;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class CachedBitmapPrimitiveChecksumValidator : ICachedBitmapPrimitiveChecksumValidator
    {
        private IDisposable errorNotificationSubscription;
        private Subject<string> errorNotificationSubject = new Subject<string>();

        public void Dispose()
        {
            errorNotificationSubscription?.Dispose();
            errorNotificationSubscription = null;
            errorNotificationSubject?.Dispose();
            errorNotificationSubject = null;
        }

        public void ComputeChecksumForCachedItem(string cacheKey, BitmapPrimitive bitmapPrimitive)
        {
        }

        public void ValidateChecksumForCachedItem(string cacheKey, BitmapPrimitive bitmapPrimitive, Func<ICachingBitmapPrimitiveIdentifier> bitmapPrimitiveIdentifierFunc)
        {
        }

        private static string ComputeHashForBitmapPrimitive(BitmapPrimitive bitmapPrimitive)
        {
            // The length is stride times ROI height, so row padding bytes are hashed too; for
            // example, a stride of 400 and a height of 100 copies 40000 bytes from the buffer.
            var rawBytes = new byte[bitmapPrimitive.Stride * bitmapPrimitive.RoiSize.height];
            Marshal.Copy(bitmapPrimitive.Buffer, rawBytes, 0, rawBytes.Length);

            using (var md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(rawBytes));
            }
        }
        
        private static string SaveBitmapPrimitiveToTempDirectory(BitmapPrimitive bitmapPrimitive, string bitmapPrimitiveIdentifier)
        {
            try
            {
                // The folder lives under the user's TEMP directory and is created on first use.
                var tempFolder = Environment.ExpandEnvironmentVariables("%TEMP%\\Zaldaren\\CorruptThumbnails");
                if (!System.IO.Directory.Exists(tempFolder))
                {
                    System.IO.Directory.CreateDirectory(tempFolder);
                }

                using (var bitmap = bitmapPrimitive.ShrinkToBitmap(new Size(int.MaxValue, int.MaxValue)))
                {
                    var path = System.IO.Path.Combine(tempFolder, $"{bitmapPrimitiveIdentifier}.png");
                    bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);

                    return path;
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
