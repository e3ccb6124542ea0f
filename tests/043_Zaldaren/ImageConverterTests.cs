using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;
using Zaldaren.SwfGen;
using Zaldaren.SwfSource.Tags.Bitmaps;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Movie;
using Zaldaren.SwfSource.Tags.Shapes;
using Zaldaren.Tests.SwfSource;

namespace Zaldaren.Tests.SwfGen
{
    public class ImageConverterTests
    {
        [Fact]
        public void BitmapBecomesAMovieWithTheBitmapInASpriteExportedByClassName()
        {
            using var bitmap = new Bitmap(6, 4, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.FromArgb(128, 0, 0, 255));
            }
            using var output = new MemoryStream();

            new Zaldaren.SwfGen.ImageConverter { CompressionMethod = CompressionMethod.Lossless }.CreateSwf("Picture", bitmap, output);

            var tags = SwfTestMovies.ReadTags(output.ToArray(), out var header);
            var bits = tags.OfType<DefineBitsLossless2>().Single();
            var shape = tags.OfType<DefineShape3>().Single();
            var sprite = tags.OfType<DefineSprite>().Single();
            var symbols = tags.OfType<SymbolClass>().Single();

            Assert.Equal(new Rectangle(0, 0, 6 * 20, 4 * 20), header.FrameSize);
            Assert.Equal(new Rectangle(0, 0, 6 * 20, 4 * 20), shape.Shape.GetBounds());
            Assert.Equal("Picture", symbols.Mappings[sprite.CharacterID]);
            Assert.Equal(bits.CharacterID, ((BitmapFillStyle)shape.Shape.FillStyles[0]).Bitmap.CharacterID);
        }
    }
}
