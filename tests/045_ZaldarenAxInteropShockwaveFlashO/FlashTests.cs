using System.Drawing;
using System.IO;
using Xunit;
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.SwfGen;
using Zaldaren.Tests.SwfSource;

namespace Zaldaren.Tests.ShockwaveFlash
{
    public class FlashTests
    {
        [Fact]
        public void HeaderInfoAndResizeWriteTheNewFrameSize()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "flash-" + Path.GetRandomFileName())).FullName;
            try
            {
                var source = Path.Combine(dir, "square.swf");
                var target = Path.Combine(dir, "resized.swf");
                File.WriteAllBytes(source, SwfTestMovies.SquareMovie("square", Color.Blue));

                var info = new SWFInfo(source, headerOnly: false);
                Assert.True(Flash.GetSWFInfo(ref info));
                Assert.Equal(8, info.Version);
                Assert.Equal(1, info.FrameCount);
                Assert.Equal(30f, info.FrameRate);
                Assert.Equal(new Size(400 * 20, 300 * 20), info.MovieSize);
                Assert.False(info.Compressed);
                Assert.True(info.HasActions);
                Assert.False(info.ReferencesRoot);

                Assert.True(Flash.Resize(target, source, 320, 240, SwfCompression.Zlib));
                var resized = new SWFInfo(target);
                Assert.True(Flash.GetSWFInfo(ref resized));
                Assert.Equal(new Rectangle(0, 0, 320 * 20, 240 * 20), resized.FrameSize);
                Assert.True(resized.Compressed);
                Assert.Equal(SwfTestMovies.ReadTags(File.ReadAllBytes(source), out _).Count,
                    SwfTestMovies.ReadTags(File.ReadAllBytes(target), out _).Count);

                // The same size again writes nothing; a missing movie has no header.
                File.Delete(target);
                Assert.False(Flash.Resize(target, source, 400, 300));
                Assert.False(File.Exists(target));
                var missing = new SWFInfo(target);
                Assert.False(Flash.GetSWFInfo(ref missing));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
