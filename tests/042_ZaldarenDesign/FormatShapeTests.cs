using System.Drawing;
using Xunit;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// Formatting a picture as the Format Shape dialog's picture tab offers it: the blend modes it
    /// lists paint the picture through the blend the mode creates.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class FormatShapeTests
    {
        [Fact]
        public void PictureBlendModesOfThePictureTabPaintThePicture()
        {
            using (var bitmap = new Bitmap(2, 1))
            {
                bitmap.SetPixel(0, 0, Color.FromArgb(200, 100, 50));
                bitmap.SetPixel(1, 0, Color.FromArgb(10, 20, 30));

                BlendMode.Subtract.Create().Apply(bitmap, Color.FromArgb(60, 60, 60));
                Assert.Equal(Color.FromArgb(140, 40, 0).ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(0, 0, 0).ToArgb(), bitmap.GetPixel(1, 0).ToArgb());

                // Lighter colour keeps, pixel by pixel, whichever of picture and colour is lighter.
                BlendMode.LighterColor.Create().Apply(bitmap, Color.FromArgb(50, 50, 50));
                Assert.Equal(Color.FromArgb(140, 40, 0).ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(50, 50, 50).ToArgb(), bitmap.GetPixel(1, 0).ToArgb());
            }
        }
    }
}
