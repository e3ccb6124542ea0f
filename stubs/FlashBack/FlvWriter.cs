// Stand-in for the FlashBack SDK's Flash video export: writes the frames as an FLV file in the plain
// Screen Video codec (zlib-packed blocks), whatever encoder the export parameters name.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;

namespace FlashBackStandIn
{
    internal sealed class FlvWriter : IDisposable
    {
        const int BlockSize = 32;
        readonly Stream stream;

        public FlvWriter(string path)
        {
            stream = File.Create(path);
            stream.Write(new byte[] { (byte)'F', (byte)'L', (byte)'V', 1, 1, 0, 0, 0, 9, 0, 0, 0, 0 }, 0, 13);
        }

        public void WriteFrame(Bitmap frame, int timestamp)
        {
            var body = new MemoryStream();
            body.WriteByte(0x13);
            int width = frame.Width;
            int height = frame.Height;
            WriteUInt16(body, ((BlockSize / 16 - 1) << 12) | width);
            WriteUInt16(body, ((BlockSize / 16 - 1) << 12) | height);

            var data = frame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                var pixels = new byte[data.Stride * height];
                System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                for (int blockY = 0; blockY < height; blockY += BlockSize)
                {
                    for (int blockX = 0; blockX < width; blockX += BlockSize)
                    {
                        // Blocks run from the bottom row of the image up, and so do the rows in a block.
                        int bottom = height - blockY;
                        int rows = Math.Min(BlockSize, bottom);
                        int columns = Math.Min(BlockSize, width - blockX);
                        var block = new byte[rows * columns * 3];
                        int offset = 0;
                        for (int row = 0; row < rows; row++)
                        {
                            Buffer.BlockCopy(pixels, (bottom - 1 - row) * data.Stride + blockX * 3, block, offset, columns * 3);
                            offset += columns * 3;
                        }
                        var packed = Zlib(block);
                        WriteUInt16(body, packed.Length);
                        body.Write(packed, 0, packed.Length);
                    }
                }
            }
            finally
            {
                frame.UnlockBits(data);
            }
            WriteTag(9, body.ToArray(), timestamp);
        }

        void WriteTag(byte type, byte[] body, int timestamp)
        {
            stream.WriteByte(type);
            WriteUInt24(stream, body.Length);
            WriteUInt24(stream, timestamp & 0xFFFFFF);
            stream.WriteByte((byte)(timestamp >> 24));
            WriteUInt24(stream, 0);
            stream.Write(body, 0, body.Length);
            int size = body.Length + 11;
            stream.Write(new[] { (byte)(size >> 24), (byte)(size >> 16), (byte)(size >> 8), (byte)size }, 0, 4);
        }

        static byte[] Zlib(byte[] data)
        {
            var output = new MemoryStream();
            output.WriteByte(0x78);
            output.WriteByte(0x9C);
            using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            uint a = 1, b = 0;
            foreach (var value in data)
            {
                a = (a + value) % 65521;
                b = (b + a) % 65521;
            }
            uint adler = (b << 16) | a;
            output.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
            return output.ToArray();
        }

        static void WriteUInt16(Stream target, int value)
        {
            target.WriteByte((byte)(value >> 8));
            target.WriteByte((byte)value);
        }

        static void WriteUInt24(Stream target, int value)
        {
            target.WriteByte((byte)(value >> 16));
            target.WriteByte((byte)(value >> 8));
            target.WriteByte((byte)value);
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }
}
