using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;
using Zaldaren.SwfGen;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Display;
using Zaldaren.SwfSource.Tags.Shapes;
using Zaldaren.Tests.SwfSource;

namespace Zaldaren.Tests.SwfGen
{
    public class SmasherTests
    {
        [Fact]
        public void SmashedMovieHoldsBothShapesUnderNewIDs()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "smash-" + Path.GetRandomFileName())).FullName;
            try
            {
                var first = Path.Combine(dir, "first.swf");
                var second = Path.Combine(dir, "second.swf");
                var result = Path.Combine(dir, "result.swf");
                File.WriteAllBytes(first, SwfTestMovies.SquareMovie("first", Color.Red));
                File.WriteAllBytes(second, SwfTestMovies.SquareMovie("second", Color.Green));

                using (var smasher = new Smasher())
                {
                    smasher.Smash(result, new[] { first, second }, SwfCompression.Default, 640, 480);
                }

                var tags = SwfTestMovies.ReadTags(File.ReadAllBytes(result), out var header);
                var shapes = tags.OfType<DefineShape3>().ToArray();
                var places = tags.OfType<PlaceObject2>().ToArray();
                var exports = tags.OfType<ExportAssets>().SelectMany(e => e.Assets.Cast<Asset>()).ToArray();

                Assert.Equal(new Rectangle(0, 0, 640 * 20, 480 * 20), header.FrameSize);
                Assert.Equal(2, shapes.Length);
                Assert.NotEqual(shapes[0].CharacterID, shapes[1].CharacterID);
                // Each placement and export follows its own shape to its new ID.
                Assert.Equal(shapes.Select(s => s.CharacterID).OrderBy(i => i), places.Select(p => p.CharacterID).OrderBy(i => i));
                Assert.Equal(shapes.Select(s => s.CharacterID).OrderBy(i => i), exports.Select(a => a.CharacterID).OrderBy(i => i));
                // Only the main (first) file keeps its background colour.
                Assert.Single(tags.OfType<SetBackgroundColor>());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
