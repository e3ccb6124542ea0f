using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;
using Zaldaren.Capture.Recording;
using Zaldaren.Video.Encoder.FFMpeg;

namespace Zaldaren.Tests.Capture
{
    public class MediaPropertiesTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cap-" + Path.GetRandomFileName())).FullName;

        // The encoder's own setting for where the FFmpeg tools are: here, the installed ones.
        static MediaPropertiesTests()
        {
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffmpeg")) && File.Exists(Path.Combine(directory, "ffprobe")));
        }

        public void Dispose() => Directory.Delete(dir, true);

        // An exported file is described by its probed duration and the encode's output size; a crop
        // as large as the movie reads as no crop, and the export counts as done while the file stands.
        [Fact]
        public void ExportedFileIsDescribedFromTheProbeAndTheOutputSize()
        {
            var clip = Path.Combine(dir, "export.mp4");
            using (var process = Process.Start(new ProcessStartInfo("ffmpeg", $"-nostdin -loglevel error -y -f lavfi -i testsrc=size=64x48:rate=10 -t 1 -pix_fmt yuv420p \"{clip}\"") { UseShellExecute = false }))
            {
                process!.WaitForExit();
            }

            var properties = MediaProperties.CreateFromFfmpegInfo(clip, new Size(64, 48));

            Assert.InRange(properties.Duration, 900, 1100);
            Assert.Equal(new Size(64, 48), properties.MovieSize);
            Assert.Equal(Size.Empty, properties.CropSize);
            Assert.True(properties.Succeeded);
            File.Delete(clip);
            Assert.False(properties.Succeeded);
        }
    }
}
