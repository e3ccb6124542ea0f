using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Xunit;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Imaging.Blends;
using Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Tests.Drawing
{
    public class BlendTests
    {
        // Multiply scales each colour channel by the blend colour (c * k / 255, rounded) and
        // keeps alpha; the primitive then mirrors the row about the vertical axis.
        [Fact]
        public void MultiplyBlendThenMirrorSwapsTheBlendedPixels()
        {
            using var bitmap = new Bitmap(2, 1, PixelFormat.Format32bppArgb);
            bitmap.SetPixel(0, 0, Color.FromArgb(255, 200, 100, 50));
            bitmap.SetPixel(1, 0, Color.FromArgb(255, 10, 20, 30));

            new Multiply().Apply(bitmap, Color.FromArgb(255, 128, 255, 0));

            Assert.Equal(Color.FromArgb(255, 100, 100, 0).ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(255, 5, 20, 0).ToArgb(), bitmap.GetPixel(1, 0).ToArgb());

            using var primitive = BitmapPrimitive.FromBitmap(bitmap);
            primitive.Mirror(IppiAxis.ippAxsVertical);
            using var mirrored = primitive.ToBitmap();

            Assert.Equal(bitmap.GetPixel(1, 0).ToArgb(), mirrored.GetPixel(0, 0).ToArgb());
            Assert.Equal(bitmap.GetPixel(0, 0).ToArgb(), mirrored.GetPixel(1, 0).ToArgb());
        }

        [Fact]
        public void BlendKeepsTheAlphaOfAHalfTransparentPixel()
        {
            using var bitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
            bitmap.SetPixel(0, 0, Color.FromArgb(128, 200, 100, 50));

            new Multiply().Apply(bitmap, Color.White);

            Assert.Equal(128, bitmap.GetPixel(0, 0).A);
        }

        // A 4x4 copy placed at (2, 2) of a 4x4 bitmap writes only the 2x2 that fits: nothing wraps
        // into the next row or runs past the buffer.
        [Fact]
        public unsafe void CopyNearTheCornerWritesOnlyWhatFits()
        {
            var memory = new int[4 * 4 + 4];
            using var source = BitmapPrimitive.FromRoi(new Rectangle(0, 0, 4, 4));
            source.Clear(Color.Red);
            fixed (int* bits = memory)
            {
                using var destination = BitmapPrimitive.FromBits((IntPtr)bits, new Rectangle(0, 0, 4, 4));
                source.Copy(destination, new Rectangle(2, 2, 4, 4), source.Roi);
            }

            Assert.Equal(new[] { 10, 11, 14, 15 }, Enumerable.Range(0, memory.Length).Where(i => memory[i] != 0));
        }
    }
}
