using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;
using Zaldaren.Tests.Foundation;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.FFMpeg;

namespace Zaldaren.Tests.VideoEncoder
{
    // MP4Encoder asks the program's feature service (ModelChangeVideos), so these run in the product
    // container; the short path names come from the kernel32 stand-in (a path answered as itself).
    [Collection(ProductContainerCollection.Name)]
    public class Mp4AndAudioEncoderTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mp4-" + Path.GetRandomFileName())).FullName;

        static Mp4AndAudioEncoderTests()
        {
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffmpeg")) && File.Exists(Path.Combine(directory, "ffprobe")));
        }

        public Mp4AndAudioEncoderTests(ProductContainerFixture fixture)
        {
        }

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void Mp4EncoderAtTwoQualitiesGivesTwoSizes()
        {
            var clip = MakeClip("clip.mp4");
            var encoder = new MP4Encoder(clip);
            var sizes = new List<long>();

            foreach (var quality in new byte[] { 0, 20 })
            {
                var output = Path.Combine(dir, $"q{quality}.mp4");
                var options = new EncodeVideoOptions(ExportVideoFormat.H264MP4, encoder.MediaInfo)
                {
                    VideoQualityType = EncodeQualityType.Custom,
                    VideoQuality = quality
                };
                encoder.Encode(output, EncodeStringBuilder.CreateForVideo(clip, output, options).ToString());
                var info = MediaInfoReader.ReadMediaInfo(output);
                Assert.True(info.HasVideo);
                Assert.InRange(info.Duration.TotalSeconds, 0.9, 1.2);
                sizes.Add(new FileInfo(output).Length);
            }

            Assert.True(sizes[1] > sizes[0], $"{sizes[0]} bytes at quality 0, {sizes[1]} at 20");
        }

        // The WAV is the clip's sound in the audio editor's format; the MP3 joins MP3 parts (copied, not
        // re-encoded), here two cut from the clip.
        [Fact]
        public void AudioEncoderMakesAWavAndAnMp3FromAClip()
        {
            var clip = MakeClip("my clip.mp4");
            var wav = Path.Combine(dir, "clip.wav");
            var mp3 = Path.Combine(dir, "clip.mp3");
            var part = Path.Combine(dir, "part.mp3");
            Run($"-i \"{clip}\" -vn -c:a libmp3lame \"{part}\"");

            Assert.True(new AudioEncoder(clip).GenerateDalretroWav(wav));
            Assert.True(new AudioEncoder().GenerateSingleMp3(new List<string> { part, part }, mp3));

            var wavAudio = MediaInfoReader.ReadMediaInfo(wav).AudioStreams.Single();
            Assert.Equal((1, 22050, "pcm_s16le"), (wavAudio.NumberOfChannels, wavAudio.SamplingFrequency, wavAudio.Encoder));
            var mp3Info = MediaInfoReader.ReadMediaInfo(mp3);
            Assert.Equal("mp3", mp3Info.AudioStreams.Single().Encoder);
            Assert.InRange(mp3Info.Duration.TotalSeconds, 1.8, 2.4);
        }

        private string MakeClip(string name)
        {
            var clip = Path.Combine(dir, name);
            Run($"-f lavfi -i testsrc=size=320x240:rate=25 -f lavfi -i sine=frequency=440:sample_rate=22050 -t 1 -c:v libx264 -pix_fmt yuv420p -c:a aac \"{clip}\"");
            return clip;
        }

        private static void Run(string arguments)
        {
            using var process = Process.Start(new ProcessStartInfo("ffmpeg", "-nostdin -loglevel error -y " + arguments) { UseShellExecute = false });
            process!.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }
    }
}
