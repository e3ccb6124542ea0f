using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;
using Zaldaren.Design.Publish.MP4;
using Zaldaren.PublishToMp4;
using Zaldaren.Video.Encoder.FFMpeg;

namespace Zaldaren.Tests.PublishToMp4
{
    /// <summary>The publish-to-MP4 program: its encoder input as the program makes it, with Debian's ffmpeg, and its start.</summary>
    public class PublishToMp4Tests
    {
        private static readonly string ExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldaren.PublishToMp4.exe");

        [Fact]
        public void FramesBecomeAnH264Mp4OfTheirSizeCountAndColour()
        {
            var output = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mp4");
            var arguments = new Mp4CaptureProcessArguments(new[]
            {
                "-InputAddress", "file:///project/story.html", "-OutputPath", output, "-FrameWidth", "32", "-FrameHeight", "24", "-VideoQuality", "1",
            });
            var encoderDirectory = FfmpegPaths.EncoderExeDirectory;
            FfmpegPaths.EncoderExeDirectory = "/usr/bin";
            try
            {
                var stream = Program.CreateOutputStream(Serilog.Core.Logger.None, arguments);
                for (var i = 0; i < 6; i++)
                {
                    // The recorder's frames: premultiplied 32-bit captures of the frame size.
                    using var frame = new Bitmap(32, 24, PixelFormat.Format32bppPArgb);
                    using (var graphics = Graphics.FromImage(frame))
                        graphics.Clear(i < 3 ? Color.Red : Color.Blue);
                    stream.WriteFrame(frame);
                }
                stream.Stop();

                Assert.Equal("h264,32,24,6", Run("/usr/bin/ffprobe", $"-v error -count_frames -select_streams v:0 -show_entries stream=codec_name,width,height,nb_read_frames -of csv=p=0 \"{output}\"").Trim());
                var firstFrame = Run("/usr/bin/ffmpeg", $"-v error -i \"{output}\" -frames:v 1 -f rawvideo -pix_fmt rgb24 -");
                Assert.True(firstFrame[0] > 200 && firstFrame[1] < 60 && firstFrame[2] < 60, "The first frame is not red.");
            }
            finally
            {
                FfmpegPaths.EncoderExeDirectory = encoderDirectory;
                File.Delete(output);
            }
        }

        [Fact]
        public void WithoutAnOutputPathTheProgramEndsWithError()
        {
            var home = Path.Combine(Path.GetTempPath(), "publish-to-mp4-" + Guid.NewGuid().ToString("N"));
            var startInfo = new ProcessStartInfo(ExePath, "-InputAddress file:///project/story.html -FrameWidth 32 -FrameHeight 24") { UseShellExecute = false };
            startInfo.EnvironmentVariables["HOME"] = home;
            startInfo.EnvironmentVariables["XDG_DATA_HOME"] = home;
            try
            {
                using var process = Process.Start(startInfo);

                Assert.True(process.WaitForExit(60000));
                // -1 as the system gives it: the low byte of the code.
                Assert.Equal((int)Mp4CaptureProcessReturnCode.Error & 0xFF, process.ExitCode);
            }
            finally
            {
                if (Directory.Exists(home))
                    Directory.Delete(home, true);
            }
        }

        /// <summary>The tool's standard output, read as Latin-1 so that raw bytes come through one to a character.</summary>
        private static string Run(string tool, string arguments)
        {
            var startInfo = new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = System.Text.Encoding.GetEncoding("ISO-8859-1") };
            using var process = Process.Start(startInfo);
            var text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return text;
        }
    }
}
