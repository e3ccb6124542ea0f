using System;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor;
using Zaldaren.ClosedCaptionsEditor.Tools;

namespace Zaldaren.Tests.ClosedCaptions
{
    public sealed class DefaultCaptionsTests
    {
        // Writes the given bytes as the "extracted" audio, as ffmpeg would.
        private sealed class FileExtractor : IAudioExtractor
        {
            private readonly byte[] bytes;
            public FileExtractor(byte[] bytes) => this.bytes = bytes;
            public bool ExtractWavAudioFromVideo(string videoInputPath, string audioOutputPath)
            {
                if (bytes == null) return false;
                File.WriteAllBytes(audioOutputPath, bytes);
                return true;
            }
        }

        // 16 kHz mono 16-bit PCM, 3 s long, silent but for a loud tone in the given whole seconds.
        private static byte[] WavWithToneInSeconds(params int[] seconds)
        {
            const int rate = 16000;
            var samples = new short[3 * rate];
            foreach (var second in seconds)
                for (var i = second * rate; i < (second + 1) * rate; i++)
                    samples[i] = (short)(i % 40 < 20 ? 12000 : -12000);
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(0x46464952); writer.Write(36 + samples.Length * 2); writer.Write(0x45564157);
            writer.Write(0x20746d66); writer.Write(16); writer.Write((short)1); writer.Write((short)1);
            writer.Write(rate); writer.Write(rate * 2); writer.Write((short)2); writer.Write((short)16);
            writer.Write(0x61746164); writer.Write(samples.Length * 2);
            foreach (var sample in samples) writer.Write(sample);
            return stream.ToArray();
        }

        private static ICaptionCue[] Generate(byte[] extractedAudio)
        {
            using var track = new AudioTrack("media.mp4", new FileExtractor(extractedAudio));
            return new DefaultCaptionsGenerator(new SpeechRegionDetector(track, NullLogger.Instance)).GenerateDefaultCaptions().ToArray();
        }

        [Fact]
        public void SpeechInTheExtractedAudioBecomesOneEmptyCaptionOverIt()
        {
            var caption = Assert.Single(Generate(WavWithToneInSeconds(1)));

            Assert.InRange(caption.StartTime.TotalSeconds, 0.95, 1.0);
            Assert.InRange(caption.EndTime.TotalSeconds, 2.0, 2.05);
            Assert.Equal(string.Empty, caption.Text);
        }

        // Speech from the first frame gets a cue from 0, and speech that lasts to the end of the
        // analysed audio (93 frames of 32 ms) gets one too.
        [Fact]
        public void SpeechAtTheStartAndAtTheEndOfTheAudioGetsCues()
        {
            using var track = new AudioTrack("media.mp4", new FileExtractor(WavWithToneInSeconds(0, 2)));
            var cues = new SpeechRegionDetector(track, NullLogger.Instance).DetectSpeechRegions();

            Assert.Equal(new[] { (0.0, 1.024), (1.984, 2.976) },
                         cues.Select(c => (Math.Round(c.StartTime.TotalSeconds, 3), Math.Round(c.EndTime.TotalSeconds, 3))));
        }

        [Fact]
        public void NoAudioOrAudioThatIsNoWaveGivesNoCaptions()
        {
            Assert.Empty(Generate(null));
            Assert.Empty(Generate(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }));
        }

        [Fact]
        public void TheAudioTrackDeletesItsExtractedFileWhenDisposed()
        {
            var track = new AudioTrack("media.mp4", new FileExtractor(new byte[] { 1 }));
            Assert.True(track.Exists);

            track.Dispose();

            Assert.False(File.Exists(track.Path));
        }

        [Fact]
        public void ShortCaptionsAreLengthenedAndCloseOnesMerged()
        {
            CaptionCue Cue(double start, double end) => new CaptionCue(TimeSpan.FromSeconds(start), TimeSpan.FromSeconds(end), string.Empty);

            var adjusted = CaptionsAdjuster.AdjustCaptions(new[]
            {
                Cue(0, 0.5),   // lengthened to 0.75 s
                Cue(2, 3),     // 1 s, 0.2 s before the next: merged into it
                Cue(3.2, 4),
                Cue(10, 11),   // far away: stays
            }).ToArray();

            Assert.Equal(new[] { (0.0, 0.75), (2.0, 4.0), (10.0, 11.0) },
                         adjusted.Select(c => (c.StartTime.TotalSeconds, c.EndTime.TotalSeconds)));
        }
    }
}
