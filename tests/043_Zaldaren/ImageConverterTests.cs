using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using Xunit;
using Zaldaren.SwfGen;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags;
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
        public void BitmapBecomesAJpegWithItsAlphaInASpriteExportedByClassName()
        {
            using var bitmap = new Bitmap(6, 4, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.FromArgb(128, 0, 0, 255));
            }
            using var output = new MemoryStream();

            new Zaldaren.SwfGen.ImageConverter().CreateSwf("Picture", bitmap, output);

            byte[] jpegTag = null;
            var reader = new SwfReader();
            reader.TagRead += (s, e) => { if (e.Tag is DefineBitsJpeg3) jpegTag = e.RawData; };
            reader.Read(new BitStreamReader(new MemoryStream(output.ToArray())));
            var tags = SwfTestMovies.ReadTags(output.ToArray(), out var header);
            var bits = tags.OfType<DefineBitsJpeg3>().Single();
            var shape = tags.OfType<DefineShape3>().Single();
            var sprite = tags.OfType<DefineSprite>().Single();
            var symbols = tags.OfType<SymbolClass>().Single();

            Assert.Equal(new Rectangle(0, 0, 6 * 20, 4 * 20), header.FrameSize);
            Assert.Equal(new Rectangle(0, 0, 6 * 20, 4 * 20), shape.Shape.GetBounds());
            Assert.Equal("Picture", symbols.Mappings[sprite.CharacterID]);
            Assert.Equal(bits.CharacterID, ((BitmapFillStyle)shape.Shape.FillStyles[0]).Bitmap.CharacterID);

            // Long tag header (6), character ID (2), JPEG size (4), the JPEG, then the alpha
            // plane, deflated: one byte a pixel.
            var jpegSize = BitConverter.ToInt32(jpegTag, 8);
            using var alpha = new InflaterInputStream(new MemoryStream(jpegTag, 12 + jpegSize, jpegTag.Length - 12 - jpegSize));
            using var plane = new MemoryStream();
            alpha.CopyTo(plane);
            Assert.Equal(Enumerable.Repeat((byte)128, 6 * 4), plane.ToArray());
        }
    }
}
