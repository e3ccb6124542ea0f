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
            "<rect x='5' y='2' width='15' height='16' fill='#ff0000'/>" +
            "<rect x='20' y='4' width='10' height='6' fill='#0000ff'/>" +
            "</svg>";

        [Fact]
        public void SvgOpensWithTheBoundsOfItsDrawing()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".svg");
            File.WriteAllText(path, Svg);
            try
            {
                var fromFile = new SvgDocumentFactory().Open(path);
                ISvgDocument fromStream;
                using (var stream = File.OpenRead(path))
                {
                    fromStream = new SvgDocumentFactory().Open(stream);
                }

                // The union of the two rectangles, not the 40 x 20 canvas (GDI+ may widen path
                // bounds by half a unit).
                var bounds = fromFile.CalculateBounds();
                Assert.Equal(5, bounds.Left, tolerance: 1d);
                Assert.Equal(2, bounds.Top, tolerance: 1d);
                Assert.Equal(30, bounds.Right, tolerance: 1d);
                Assert.Equal(18, bounds.Bottom, tolerance: 1d);
                Assert.Equal(fromFile.CalculateBounds(), fromStream.CalculateBounds());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
