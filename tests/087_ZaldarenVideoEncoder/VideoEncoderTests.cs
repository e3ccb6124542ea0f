using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zaldaren.Enums;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.FFMpeg;
using Zaldaren.Video.Encoder.Internal;
using Zaldaren.Video.Encoder.MediaInfo;

namespace Zaldaren.Tests.VideoEncoder
{
    public class VideoEncoderTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "enc-" + Path.GetRandomFileName())).FullName;

        // The encoder's own setting for where the FFmpeg tools are: here, the installed ones.
        static VideoEncoderTests()
        {
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffmpeg")) && File.Exists(Path.Combine(directory, "ffprobe")));
        }

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void MediaInfoOfAClipGivesItsFormatAndStreams()
        {
            var clip = MakeClip("clip.mp4");

            var info = MediaInfoReader.ReadMediaInfo(clip);

            Assert.True(info.Success);
            Assert.InRange(info.Duration.TotalSeconds, 0.9, 1.1);
            Assert.True(info.BitRate > 0);
            Assert.Equal(new[] { StreamTypeEnum.Video, StreamTypeEnum.Audio }, info.Streams.Select(stream => stream.StreamType).ToArray());
            var video = info.VideoStreams.Single();
            Assert.Equal(new Size(160, 120), video.Size);
            Assert.Equal(29.97f, video.FrameRate, 2);
            Assert.Equal("yuv420p", video.FrameFormat);
            Assert.True(video.VideoEncodingCodec.H264);
            Assert.True(video.VideoEncodingProfile.High);
            var audio = info.AudioStreams.Single();
            Assert.Equal("aac", audio.Encoder);
            Assert.Equal(1, audio.NumberOfChannels);
            Assert.Equal(22050, audio.SamplingFrequency);
        }

        // A display rotation of a quarter turn (side data of the stream) swaps the reported size.
        [Fact]
        public void QuarterTurnDisplayRotationSwapsTheSize()
        {
            var clip = MakeClip("clip.mp4");
            var rotated = Path.Combine(dir, "rotated.mp4");
            Ffmpeg($"-i \"{clip}\" -c copy -metadata:s:v:0 rotate=90", rotated);

            var info = MediaInfoReader.ReadMediaInfo(rotated);

            Assert.Equal(new Size(120, 160), info.VideoStreams.Single().Size);
        }

        [Fact]
        public void FileFfprobeCannotReadGivesAnEmptyUnsuccessfulContainer()
        {
            var file = Path.Combine(dir, "notes.mp4");
            File.WriteAllText(file, "not a video");

            var info = MediaInfoReader.ReadMediaInfo(file);

            Assert.False(info.Success);
            Assert.False(info.HasVideo);
            Assert.False(info.HasAudio);
            Assert.Equal(TimeSpan.Zero, info.Duration);
        }

        // Audio facts come from the first audio stream; a file without one answers false but
        // still gives its duration.
        [Fact]
        public void MediaInfoServiceGivesTheAudioFactsOrFalseWithoutAudio()
        {
            var clip = MakeClip("clip.mp4");
            var silent = Path.Combine(dir, "silent.mp4");
            Ffmpeg($"-i \"{clip}\" -an -c copy", silent);

            Assert.True(FfmpegMediaInfoService.GetMediaFileInfoStatic(clip, out var durationMs, out var channels, out var bitrate, out var frequency, out var fileType));
            Assert.Equal((1, 22050, "aac"), (channels, frequency, fileType));
            Assert.True(bitrate > 0);
            Assert.InRange(durationMs, 900, 1100);
            Assert.False(FfmpegMediaInfoService.GetMediaFileInfoStatic(silent, out durationMs, out _, out _, out _, out _));
            Assert.InRange(durationMs, 900, 1100);
        }

        // As the program encodes a video: options from the probed source, FFmpeg arguments from
        // them (here with an equalizer and a crop in the filter chain), the encoder run to its 100.
        [Fact]
        public void Mp4EncodeGivesAPlayableFileAsTheOptionsAsk()
        {
            var source = MakeClip("clip.mp4");
            var output = Path.Combine(dir, "encoded.mp4");
            var sourceInfo = MediaInfoReader.ReadMediaInfo(source);
            var options = new EncodeVideoOptions(ExportVideoFormat.H264MP4, sourceInfo)
            {
                AudioQualityType = EncodeQualityType.Standard,
                VideoQualityType = EncodeQualityType.Standard,
                MaxFrameRate = 15,
                KeyFrameInterval = TimeSpan.FromSeconds(1)
            };
            var arguments = EncodeStringBuilder.CreateForVideo(source, output, options);
            arguments.EqualizerFilter = new EqualizerFilterChainItem(0.1f, 1.2f);
            arguments.CropFilter = new CropFilterChainItem(new Rectangle(0, 0, 80, 60));

            var (progress, encoder) = Encode(arguments.ToString(), sourceInfo.Duration.TotalMilliseconds);

            encoder.ThrowIfFailed();
            Assert.Equal(100, progress.Last().PercentComplete);
            Assert.All(progress, report => Assert.Equal("job", report.Argument));
            Ffmpeg($"-i \"{output}\" -f null", "-");
            var info = MediaInfoReader.ReadMediaInfo(output);
            var video = info.VideoStreams.Single();
            Assert.True(video.VideoEncodingCodec.H264);
            Assert.Equal(new Size(80, 60), video.Size);
            Assert.Equal(15f, video.FrameRate, 2);
            Assert.InRange(info.Duration.TotalSeconds, 0.9, 1.2);
            var audio = info.AudioStreams.Single();
            Assert.Equal(1, audio.NumberOfChannels);
            Assert.Equal(44100, audio.SamplingFrequency);
        }

        [Fact]
        public void FailedEncodeStillReaches100AndThenThrows()
        {
            var missing = Path.Combine(dir, "missing.mp4");
            var arguments = new EncodeStringBuilder(missing, Path.Combine(dir, "out.mp4"));

            var (progress, encoder) = Encode(arguments.ToString(), 1000);

            Assert.Equal(100, progress.Last().PercentComplete);
            Assert.Throws<InvalidOperationException>(() => encoder.ThrowIfFailed());
        }

        // Each item reads the label the one before it wrote; the chain starts at "in" and ends at
        // "out"; no items, no -vf.
        [Fact]
        public void FilterChainLinksItsItemsByLabelsInOrder()
        {
            var chain = new FilterChainBuilder();
            Assert.Equal(string.Empty, chain.ToString());

            chain.Append(new EqualizerFilterChainItem(0.5f, 2f));
            chain.Append(null!);
            chain.Append(new CropFilterChainItem(new Rectangle(4, 2, 80, 60)));

            Assert.Equal(" -vf \"[in] eq=brightness=0.5:contrast=2 [equalized], [equalized] crop=80:60:4:2 [out]\"", chain.ToString());
        }

        // Source 60 fps capped at 30 with a 2 s key frame interval gives -g 60 -r 30; an unknown
        // (0) source rate takes the cap. Custom quality 9 gives CRF 27 - 9 for H.264 and 33 - 18
        // with -b:v 0 for VP9; custom audio 160k takes 44.1 kHz on MP4.
        [Theory]
        [InlineData(ExportVideoFormat.H264MP4, 60f, " -g 60 -r 30", " -crf 18", " -ar 44100 -ab 160k -ac 1")]
        [InlineData(ExportVideoFormat.VP9WEBM, 0f, " -g 60 -r 30", " -crf 15 -b:v 0k -codec:v libvpx-vp9", " -ab 160k -ac 1")]
        public void VideoArgumentsFollowTheOptions(ExportVideoFormat format, float sourceFrameRate, string frames, string quality, string audio)
        {
            var options = new EncodeVideoOptions(format)
            {
                SourceFrameRate = sourceFrameRate,
                MaxFrameRate = 30,
                KeyFrameInterval = TimeSpan.FromSeconds(2),
                VideoQualityType = EncodeQualityType.Custom,
                VideoQuality = 9,
                AudioQualityType = EncodeQualityType.Custom,
                AudioBitRate = 160
            };

            var arguments = EncodeStringBuilder.CreateForVideo("in.mov", "out.file", options).ToString();

            Assert.Contains(frames, arguments);
            Assert.Contains(quality, arguments);
            Assert.Contains(audio, arguments);
            Assert.Throws<ArgumentException>(() => EncodeStringBuilder.CreateForConcatenation(new List<string> { "one.mp3" }, "out.mp3"));
        }

        // Missing colour tags are filled from a known one so the encoder does not guess; reserved
        // ones become unknown; bt470m passes only between primaries and transfer.
        [Theory]
        [InlineData("reserved", "bt709", "bt709", "unknown", "unknown", "unknown")]
        [InlineData("bt709", "unknown", "unknown", null, "bt709", "bt709")]
        [InlineData("unknown", "unknown", "unknown", null, null, null)]
        [InlineData("unknown", "smpte170m", "unknown", "smpte170m", null, "smpte170m")]
        [InlineData("gbr", "unknown", "bt470m", null, "bt470m", null)]
        [InlineData("unknown", "unknown", "bt470m", null, null, null)]
        public void UnknownColourTagsAreFilledFromKnownOnes(string space, string primaries, string transfer,
            string? expectedSpace, string? expectedPrimaries, string? expectedTransfer)
        {
            var options = new EncodeVideoOptions(ExportVideoFormat.H264MP4)
            {
                SourceColorSpace = space,
                SourceColorPrimaries = primaries,
                SourceColorTransfer = transfer
            };
            var arguments = new EncodeStringBuilder("in.mov", "out.mp4");

            EncodeStringBuilder.OverrideColorVideoUsabilityInfoIfNecessary(options, arguments);

            Assert.Equal((expectedSpace, expectedPrimaries, expectedTransfer),
                (arguments.OverrideColorSpace, arguments.OverrideColorPrimaries, arguments.OverrideColorTransfer));
        }

        private static (List<EncodingProgressEventArgs> Progress, Zaldaren.Video.Encoder.VideoEncoder Encoder) Encode(string arguments, double durationMs)
        {
            var progress = new List<EncodingProgressEventArgs>();
            using var done = new ManualResetEventSlim();
            var encoder = new Zaldaren.Video.Encoder.VideoEncoder(null) { Argument = "job" };
            encoder.EncodingProgress += (_, e) =>
            {
                lock (progress)
                {
                    progress.Add(e);
                }

                if (e.PercentComplete == 100)
                {
                    done.Set();
                }
            };

            using var process = encoder.BeginEncode(VideoEncodeReason.Preview, "out", arguments, durationMs, null);

            Assert.NotNull(process);
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "the encoder did not report 100");
            return (progress, encoder);
        }

        // One second of a 160x120 test picture at 29.97 fps with a mono 22.05 kHz tone.
        private string MakeClip(string name)
        {
            var clip = Path.Combine(dir, name);
            Ffmpeg("-f lavfi -i testsrc=size=160x120:rate=30000/1001 -f lavfi -i sine=frequency=440:sample_rate=22050 -t 1 -c:v libx264 -pix_fmt yuv420p -c:a aac", clip);
            return clip;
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
