using System.Diagnostics;
using System.IO;
using CSharpFlvReader;
using Xunit;
using Zaldaren.AxInterop.ShockwaveFlashObjects;

namespace Zaldaren.Tests.FlvReader
{
    public class FlvReaderTests
    {
        [Fact]
        public void FlvMadeByFfmpegGivesItsSizeDurationAndCodec()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "flv-" + Path.GetRandomFileName())).FullName;
            try
            {
                var flv = Path.Combine(dir, "clip.flv");
                Ffmpeg("-f lavfi -i color=c=blue:s=64x48:r=10:d=2 -c:v flv -f flv", flv);

                IFlvReader reader = new CFlvReader();
                reader.GetDimensions(flv, out var width, out var height);
                reader.GetDuration(flv, out var duration);
                reader.GetCodec(flv, out var codec);

                Assert.Equal((64, 48), (width, height));
                Assert.InRange(duration, 1900, 2100);
                Assert.Equal(FlvCodec.SorensonH263, codec);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // A name that promises FLV but holds MP4 is read as MP4 after the FLV reading finds no
        // size, and the result says so.
        [Fact]
        public void Mp4UnderAnFlvNameIsReadAsMp4()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "flv-" + Path.GetRandomFileName())).FullName;
            try
            {
                var file = Path.Combine(dir, "clip.flv");
                Ffmpeg("-f lavfi -i color=c=red:s=80x60:r=10:d=1 -c:v libx264 -pix_fmt yuv420p -f mp4", file);

                using var info = new FlvInfo(file);

                Assert.Equal(FlvInfoResult.FormatIsMp4, info.Result);
                Assert.Equal(new System.Drawing.Size(80, 60), info.Size);
                Assert.Equal(FlvCodec.MP4_H264, info.Codec);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // The frame rate of an MP4 comes from its sample durations, not from its timescale.
        [Fact]
        public void Mp4FrameRateComesFromItsSampleDurations()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "flv-" + Path.GetRandomFileName())).FullName;
            try
            {
                var file = Path.Combine(dir, "clip.mp4");
                Ffmpeg("-f lavfi -i color=c=red:s=80x60:r=25:d=1 -c:v libx264 -pix_fmt yuv420p -f mp4", file);

                using var info = new FlvInfo(file);

                Assert.Equal(25f, info.FrameRate, 2);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // A file that is not there is a failure, not a file that another program holds open.
        [Fact]
        public void MissingFileIsAFailure()
        {
            using var info = new FlvInfo(Path.Combine(Path.GetTempPath(), "flv-" + Path.GetRandomFileName(), "clip.mp4"));

            Assert.Equal(FlvInfoResult.Failure, info.Result);
        }

        private static void Ffmpeg(string arguments, string output)
        {
            using var process = Process.Start(new ProcessStartInfo("ffmpeg", $"-nostdin -loglevel error -y {arguments} \"{output}\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
            });
            var errors = process!.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, errors);
        }
    }
}
