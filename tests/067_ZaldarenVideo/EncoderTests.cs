using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.FFMpeg;
using Zaldaren.Video.Encoding;
using Encoder = Zaldaren.Video.Encoding.Encoder;

namespace Zaldaren.Tests.Video
{
    public class EncoderTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "vid-" + Path.GetRandomFileName())).FullName;

        // The encoder's own setting for where the FFmpeg tools are: here, the installed ones. The
        // program leaves design mode at start, so that AssemblySettings reads the library's config.
        static EncoderTests()
        {
            IDE.DesignMode = false;
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffmpeg")) && File.Exists(Path.Combine(directory, "ffprobe")));
        }

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void EncoderEncodesTheLoadedVideoAndReportsSuccess()
        {
            var clip = Path.Combine(dir, "clip.avi");
            using (var ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", $"-v quiet -f lavfi -i testsrc=size=160x120:rate=10:duration=1 -c:v mjpeg \"{clip}\"") { UseShellExecute = false }))
                ffmpeg!.WaitForExit();
            var output = Path.Combine(dir, "out.mp4");
            var encoder = new Encoder { OutputFileLocation = output, VideoEncodingFormat = ExportVideoFormat.H264MP4 };
            encoder.LoadInputVideo(clip);
            EncodingCompleteEventArgs completed = null;
            using var done = new ManualResetEventSlim();
            encoder.EncodingComplete += (sender, e) => { completed = e; done.Set(); };

            Assert.True(encoder.EncodeASync(true, true));

            Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            Assert.Equal(0, completed.EncodingResultValue);
            Assert.Equal(EncodingExceptionReason.None, completed.ExceptionReason);
            var result = MediaInfoReader.ReadMediaInfo(output);
            Assert.True(result.Success && result.HasVideo);
            Assert.InRange(result.Duration.TotalSeconds, 0.8, 1.2);
        }
    }
}
