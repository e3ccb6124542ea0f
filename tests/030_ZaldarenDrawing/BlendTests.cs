using System.Drawing;
using System.Drawing.Imaging;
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
    }
}
