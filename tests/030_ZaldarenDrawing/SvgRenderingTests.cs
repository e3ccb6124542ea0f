using System.Drawing;
using System.IO;
using Xunit;
using Zaldaren.Drawing;

namespace Zaldaren.Tests.Drawing
{
    public class SvgRenderingTests
    {
        private const string Svg =
            "<svg xmlns='http://www.w3.org/2000/svg' width='40' height='20' viewBox='0 0 40 20'>" +
            "<rect x='0' y='0' width='20' height='20' fill='#ff0000'/>" +
            "<rect x='20' y='0' width='20' height='20' fill='#0000ff'/>" +
            "</svg>";

        [Fact]
        public void SvgOpensWithItsBoundsAndRendersScaledToFit()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".svg");
            File.WriteAllText(path, Svg);
            try
            {
                var document = new SvgDocumentFactory().Open(path);
                Assert.Equal(new RectangleF(0, 0, 40, 20), document.CalculateBounds());

                using var bitmap = global::Svg.SvgDocument.Open(path).ToBitmap(new SizeF(80, 80));

                // Scaled by two to fit 80 wide, keeping the aspect ratio.
                Assert.Equal(new Size(80, 40), bitmap.Size);
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(10, 20).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(70, 20).ToArgb());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
