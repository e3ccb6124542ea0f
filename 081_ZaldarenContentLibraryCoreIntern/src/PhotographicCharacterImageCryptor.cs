/*
 * Turns an image into a custom container and back. Encryption splits the picture into a JPEG of
 * its colour channels, which goes through the wrapped cryptor, and a plane of alpha bytes, which
 * is written as produced. The container is two fixed marker bytes, then the alpha block, then the
 * encrypted JPEG block, each preceded by a little-endian 32-bit length. Decryption checks the
 * marker, reads both blocks in that order, decrypts the JPEG, merges the alpha back in and returns
 * PNG. Returned streams are StreamContainer instances that own the input stream as well as the
 * result.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.IntelPrimitives.Interop;
using Zaldaren.IO;
using System;
using System.Buffers.Binary;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using ICryptor = Zaldaren.ICryptor;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class PhotographicCharacterImageCryptor : ICryptor
    {
        /// <summary>
        /// Quality level handed to SaveAsJpg when the colour channels are compressed.
        /// </summary>
        private const int JpegQuality = 75;
        private readonly ICryptor cryptor;

        internal PhotographicCharacterImageCryptor(ICryptor cryptor)
        {
            this.cryptor = cryptor;
        }

        public Stream Encrypt(Stream data)
        {
            using (var bitmap = (Bitmap)Image.FromStream(data))
            {
                // The bitmap is disposed once the container is built; the container owns both data
                // and the encrypted stream, so disposing the result also closes the input.
                return new StreamContainer(data, EncryptBitmap(bitmap));
            }
        }

        public byte[] Encrypt(byte[] data)
        {
            using (var dataStream = new MemoryStream(data))
            using (var encrypted = Encrypt(dataStream) as StreamContainer)
            {
                return encrypted.ToArray();
            }
        }

        public Stream Decrypt(Stream data)
        {
            // IsEncryptedBitmap consumes the two marker bytes, so data must be positioned at the
            // container's start, and DecryptBitmap continues right after the marker.
            if (IsEncryptedBitmap(data)) return DecryptBitmap(data);
            throw new ArgumentException("data was not encrypted by this cryptor");
        }

        public byte[] Decrypt(byte[] data)
        {
            using (var dataStream = new MemoryStream(data))
            using (var decrypted = Decrypt(dataStream) as StreamContainer)
            {
                return decrypted.ToArray();
            }
        }

        // Converts a bitmap image into a byte array with alpha as a seperate channel
        private Stream EncryptBitmap(Bitmap bitmap)
        {
            // maxSize is the larger side of this same bitmap, so no scaling happens: for 800x600
            // maxSize is 800 and neither side exceeds it.
            var data = FromBitmap(bitmap, JpegQuality, Math.Max(bitmap.Width, bitmap.Height));
            var alpha = data.Item2;
            // Only the JPEG bytes go through the wrapped cryptor; the alpha block is written
            // without it.
            var jpg = cryptor.Encrypt(data.Item1);
            var result = new NativeMemoryStream();
            var success = false;
            try
            {
                // Marker, alpha, JPEG is the order that IsEncryptedBitmap and DecryptBitmap read
                // back.
                WriteMarker(result);
                WriteData(result, alpha);
                WriteData(result, jpg);

                // Rewinding lets the caller read from the marker; the success flag keeps the
                // stream open on return and disposes it only if a write threw.
                result.Position = 0;
                success = true;
                return result;
            }
            finally
            {
                if (!success)
                    result.Dispose();
            }
        }

        // Converts a byte array with alpha as a seperate channel into a bitmap image
        private Stream DecryptBitmap(Stream data)
        {
            // Blocks are read in the order EncryptBitmap wrote them: alpha first, then the
            // encrypted JPEG.
            var alpha = ReadData(data);
            using (var bitmap = CreateBitmap(cryptor.Decrypt(ReadData(data)), alpha))
            {
                var output = new NativeMemoryStream();
                var success = false;
                try
                {
                    // PNG is used because, unlike JPEG, it keeps the merged alpha channel.
                    bitmap.Save(output, ImageFormat.Png);
                    output.Position = 0;
                    // The container also takes the input stream, so disposing the result closes
                    // data too.
                    var result = new StreamContainer(data, output);
                    success = true;
                    return result;
                }
                finally
                {
                    if (!success)
                        output.Dispose();
                }
            }
        }

        // Creates a bitmap image from a jpg byte array and a seperate alpha channel byte array
        private static unsafe Bitmap CreateBitmap(byte[] jpg, byte[] alpha)
        {
            using (var jpgImage = new Bitmap(new MemoryStream(jpg)))
            {
                var imageSize = new Rectangle(0, 0, jpgImage.Width, jpgImage.Height);
                // The alpha plane needs one byte per pixel, so a 100x50 image needs at least 5000
                // bytes; the product is computed as long so large sizes cannot overflow int.
                if (alpha == null || alpha.LongLength < (long)imageSize.Width * imageSize.Height)
                    throw new InvalidDataException("alpha channel does not match the image size");
                var newBitmap = new Bitmap(imageSize.Width, imageSize.Height, PixelFormat.Format32bppPArgb);
                newBitmap.SetResolution(jpgImage.HorizontalResolution, jpgImage.VerticalResolution);

                var newBitmapData = newBitmap.LockBits(imageSize, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
                try
                {
                    var bitmapPointer = (byte*)newBitmapData.Scan0.ToPointer();
                    // Locking as 24bpp RGB yields three colour bytes per pixel whatever format the
                    // JPEG decoded to.
                    var jpgData = jpgImage.LockBits(imageSize, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                    try
                    {
                        var jpgPointer = (byte*)jpgData.Scan0.ToPointer();
                        // Copies the three colour bytes of each pixel into the 32-bit target,
                        // leaving each pixel's fourth byte for the alpha pass.
                        IntelPerformancePrimitives.ippiCopy_8u_C3AC4R(jpgPointer, jpgData.Stride, bitmapPointer, newBitmapData.Stride, new IppiSize(imageSize.Width, imageSize.Height));
                    }
                    finally
                    {
                        jpgImage.UnlockBits(jpgData);
                    }

                    // GDI+ stores 32-bit pixels as blue, green, red, alpha, so offset 3 is the
                    // first pixel's alpha byte.
                    bitmapPointer += 3;
                    fixed (byte* alphaPointer = alpha)
                    {
                        // The alpha plane's row stride is the image width because it was packed
                        // without padding; each byte lands in the alpha slot of the matching
                        // pixel.
                        IntelPerformancePrimitives.ippiCopy_8u_C1C4R(alphaPointer, newBitmapData.Width, bitmapPointer, newBitmapData.Stride, new IppiSize(newBitmapData.Width, newBitmapData.Height));
                    }
                }
                finally
                {
                    newBitmap.UnlockBits(newBitmapData);
                }

                return newBitmap;
            }
        }

        // Split a bitmap image into a jpg byte array and a seperate alpha channel byte array
        private static unsafe Tuple<byte[], byte[]> FromBitmap(Bitmap sourceBitmap, int quality, int maxSize)
        {
            // bitmap starts as the caller's image and is replaced by a converted copy when the
            // format differs; the finally block disposes only such a copy.
            var bitmap = sourceBitmap;

            try
            {
                // A bitmap already in premultiplied 32-bit ARGB is used directly, with no scaling.
                if (bitmap.PixelFormat != PixelFormat.Format32bppPArgb)
                {
                    float width = bitmap.Width;
                    float height = bitmap.Height;
                    if (width > maxSize || height > maxSize)
                    {
                        // Scaling keeps the aspect ratio: for 2000x1000 with maxSize 1000, ratio
                        // is 0.5 and the copy is 1000x500.
                        var ratio = Math.Min(maxSize / width, maxSize / height);
                        width *= ratio;
                        height *= ratio;
                    }

                    // The casts truncate fractional sizes toward zero.
                    bitmap = new Bitmap((int)width, (int)height, PixelFormat.Format32bppPArgb);
                    bitmap.SetResolution(sourceBitmap.HorizontalResolution, sourceBitmap.VerticalResolution);
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(sourceBitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height), GraphicsUnit.Pixel);
                    }
                }

                byte[] jpg;
                using (var jpegStream = new NativeMemoryStream())
                {
                    bitmap.SaveAsJpg(jpegStream, quality);
                    jpg = jpegStream.ToArray();
                }

                // One byte per pixel, packed row after row with no padding, which is the layout
                // CreateBitmap expects.
                var alpha = new byte[bitmap.Width * bitmap.Height];
                var bitmapData = bitmap.LockBits(new Rectangle(new Point(0, 0), bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    var bitmapPointer = (byte*)bitmapData.Scan0.ToPointer();
                    // Offset 3 is the first pixel's alpha byte; the copy gathers every fourth byte
                    // of each row into the packed alpha plane.
                    bitmapPointer += 3;
                    fixed (byte* alphaPointer = alpha)
                    {
                        IntelPerformancePrimitives.ippiCopy_8u_C4C1R(bitmapPointer, bitmapData.Stride, alphaPointer, bitmapData.Width, new IppiSize(bitmapData.Width, bitmapData.Height));
                    }
                }
                finally
                {
                    bitmap.UnlockBits(bitmapData);
                }

                return Tuple.Create(jpg, alpha);
            }
            finally
            {
                if (bitmap != null && bitmap != sourceBitmap)
                    bitmap.Dispose();
            }
        }

        private static int ReadInt32(Stream input)
        {
            Span<byte> buffer = stackalloc byte[sizeof(int)];
            StreamExtensions.ReadExactly(input, buffer);
            // Matches the byte order that WriteInt32 produces.
            return BinaryPrimitives.ReadInt32LittleEndian(buffer);
        }

        private static void WriteInt32(Stream output, int value)
        {
            // Lowest byte first, so 300 is written as 44, 1, 0, 0.
            output.WriteByte((byte)value);
            output.WriteByte((byte)(value >> 8));
            output.WriteByte((byte)(value >> 16));
            output.WriteByte((byte)(value >> 24));
        }

        private static void WriteMarker(Stream output)
        {
            output.WriteByte(255);
            output.WriteByte(170);
        }

        private static bool IsEncryptedBitmap(Stream input)
        {
            // With && only one byte is consumed when the first does not match; either way the
            // stream has moved forward.
            return input.ReadByte() == 255 && input.ReadByte() == 170;
        }

        private static byte[] ReadData(Stream input)
        {
            var length = ReadInt32(input);
            // A negative length, or one longer than the bytes left on a seekable stream, is
            // rejected before allocating: with 4 bytes left, a length of 8 throws.
            if (length < 0 || (input.CanSeek && length > input.Length - input.Position))
                throw new InvalidDataException("data length is out of range");
            var data = new byte[length];
            StreamExtensions.ReadExactly(input, data, 0, length);
            return data;
        }

        private static void WriteData(Stream output, byte[] data)
        {
            WriteInt32(output, data.Length);
            output.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Serves reads, writes and seeks from transformedStream while also owning sourceStream, so
        /// one Dispose releases both.
        /// </summary>
        private sealed class StreamContainer : Stream
        {
            private readonly Stream sourceStream;
            private readonly Stream transformedStream;

            public override bool CanRead => transformedStream.CanRead;
            public override bool CanSeek => transformedStream.CanSeek;
            public override bool CanWrite => transformedStream.CanWrite;
            public override long Length => transformedStream.Length;

            public override long Position
            {
                get { return transformedStream.Position; }
                set { transformedStream.Position = value; }
            }

            public StreamContainer(Stream sourceStream, Stream transformedStream)
            {
                this.sourceStream = sourceStream;
                this.transformedStream = transformedStream;
            }

            protected override void Dispose(bool disposing)
            {
                try
                {
                    if (disposing)
                    {
                        // Nested try/finally disposes transformedStream even if disposing
                        // sourceStream throws, and base.Dispose runs in any case.
                        try
                        {
                            sourceStream.Dispose();
                        }
                        finally
                        {
                            transformedStream.Dispose();
                        }
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }

            public override void Flush()
            {
                transformedStream.Flush();
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                return transformedStream.Seek(offset, origin);
            }

            public override void SetLength(long value)
            {
                transformedStream.SetLength(value);
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                return transformedStream.Read(buffer, offset, count);
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                transformedStream.Write(buffer, offset, count);
            }

            public byte[] ToArray()
            {
                return transformedStream.ToArray();
            }
        }
    }
}
