using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;
using Zaldaren.Audio.Design;
using Zaldaren.Doubles.IO;
using Zaldaren.Video.Encoder.FFMpeg;

namespace Zaldaren.Tests.AudioEditor
{
    /// <summary>
    /// The editor's audio files: their length, and the normalisation gain (FFmpeg's EBU R128
    /// loudness of a file, taken to -23 LUFS).
    /// </summary>
    public class AudioFileTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "gain-" + Path.GetRandomFileName())).FullName;

        // The encoder's own setting for where the FFmpeg tools are: here, the installed ones.
        static AudioFileTests()
        {
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffmpeg")));
        }

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void LengthOfAWaveAndOfAnMp3File()
        {
            Assert.Equal(3000, AudioConversion.GetDurationInMs(Sine("tone.wav", 0.5)));
            // The encoder adds up to a frame (26 ms) of padding at each end.
            Assert.InRange(AudioConversion.GetDurationInMs(Sine("tone.mp3", 0.5, "-c:a libmp3lame -b:a 128k")), 2990, 3080);
        }

        [Fact]
        public void GainOfAQuieterRecordingIsHigherByTheLevelDifference()
        {
            var loud = Sine("loud.wav", 0.5);
            var quiet = Sine("quiet.wav", 0.25); // 6.02 dB lower
            var calculator = new AudioGainCalculator(new FileSystemWrapper());

            var loudGain = calculator.CalculateGain(loud);
            var quietGain = calculator.CalculateGain(quiet);

            Assert.NotNull(loudGain);
            Assert.InRange(quietGain!.Value - loudGain!.Value, 5.8, 6.3);
            Assert.InRange(loudGain.Value, -30, 30);
        }

        [Fact]
        public void GainOfAMissingFileIsNone()
        {
            Assert.Null(new AudioGainCalculator(new FileSystemWrapper()).CalculateGain(Path.Combine(dir, "none.wav")));
        }

        private string Sine(string name, double volume, string codec = "")
        {
            var output = Path.Combine(dir, name);
            using var process = Process.Start(new ProcessStartInfo("ffmpeg",
                $"-nostdin -loglevel error -y -f lavfi -i sine=frequency=440:sample_rate=44100:duration=3 -af volume={volume.ToString(System.Globalization.CultureInfo.InvariantCulture)} -ac 1 {codec} \"{output}\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
            });
            var errors = process!.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, errors);
            return output;
        }
    }
}
