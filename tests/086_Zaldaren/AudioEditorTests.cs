using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dalretro.Audio;
using Xunit;
using Zaldaren.Audio.Controls;
using Zaldaren.Audio.Design;

namespace Zaldaren.Tests.AudioEditor
{
    /// <summary>
    /// The audio editor's jobs on its own thread (the tests' Windows Forms thread): editing a sound
    /// through the editor control and its working file.
    /// </summary>
    public sealed class AudioEditorTests : IDisposable
    {
        private const int Rate = 44100;
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "audio-" + Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        private static void Ui(Action action)
        {
            Exception error = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    error = exception;
                }
            }, null);
            if (error != null)
                throw new Exception("The editor failed.", error);
        }

        /// <summary>A 16-bit mono 44.1 kHz tone, at half scale (or another volume and codec).</summary>
        private string Tone(double seconds, string volume = "0.5", string codec = "pcm_s16le")
        {
            var output = Path.Combine(dir, "tone.wav");
            using var process = Process.Start(new ProcessStartInfo("ffmpeg",
                $"-nostdin -loglevel error -y -f lavfi -i sine=frequency=440:sample_rate={Rate}:duration={seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)} -af volume={volume} -ac 1 -c:a {codec} \"{output}\"")
            {
                UseShellExecute = false,
            });
            process!.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return output;
        }

        private static short[] Samples(string wave)
        {
            using var reader = new WaveReader(File.OpenRead(wave));
            var data = reader.ReadData();
            return Enumerable.Range(0, data.Length / 2).Select(i => BitConverter.ToInt16(data, i * 2)).ToArray();
        }

        /// <summary>The wave written by ffmpeg into another file, with the given output options.</summary>
        private string Encode(string wave, string name, string options)
        {
            var output = Path.Combine(dir, name);
            using var process = Process.Start(new ProcessStartInfo("ffmpeg",
                $"-nostdin -loglevel error -y -i \"{wave}\" {options} \"{output}\"")
            {
                UseShellExecute = false,
            });
            process!.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return output;
        }

        private static byte[] WaveData(string wave)
        {
            using var reader = new WaveReader(File.OpenRead(wave));
            return reader.ReadData();
        }

        private static Editor Open(string wave)
        {
            var editor = new Editor();
            Assert.True(editor.WorkingFile.OpenDirect(wave));
            editor.AfterOpen();
            return editor;
        }

        [Fact]
        public void SilenceInsertedASelectionDeletedAndTheVolumeChangedAreSaved()
        {
            var tone = Tone(2);
            string saved = null;
            Ui(() =>
            {
                using var editor = Open(tone);
                editor.SelectionStartSample = Rate / 2;
                editor.SelectionEndSample = Rate;
                editor.Delete();                        // 0.5 s taken out: 1.5 s left
                editor.InsertSilence(null);             // a second of silence at the cursor (0.5 s)
                editor.SelectionStartSample = 0;
                editor.SelectionEndSample = Rate / 2;
                editor.ChangeVolume(-50);               // the first half second at half volume
                Assert.True(editor.Dirty);
                saved = editor.SaveAsTemp(100);
            });

            var samples = Samples(saved);
            Assert.Equal(Rate * 5 / 2, samples.Length);
            var original = Samples(tone);
            var peak = original.Max(s => Math.Abs((int)s));
            Assert.InRange(samples.Take(Rate / 2).Max(s => Math.Abs((int)s)), peak * 45 / 100, peak * 55 / 100);
            Assert.All(samples.Skip(Rate / 2).Take(Rate), s => Assert.Equal(0, s));
            Assert.Equal(original.Skip(Rate).Take(100), samples.Skip(Rate * 3 / 2).Take(100));
        }

        [Fact]
        public void ASelectionPastTheEndStopsAtTheLastSample()
        {
            var tone = Tone(2);
            Ui(() =>
            {
                using var editor = Open(tone);
                editor.SelectionStartSample = Rate * 3 / 2;
                editor.SelectionEndSample = Rate * 5;

                Assert.Equal(Rate * 2, editor.SelectionEndSample);
                editor.Delete();
                Assert.Equal(Rate * 3 / 2, editor.WorkingFile.SamplesCount);
            });
        }

        [Fact]
        public void NormalizingBringsTheLoudestSampleToFullScaleAndUndoTakesItBack()
        {
            var tone = Tone(1);
            Ui(() =>
            {
                using var editor = Open(tone);
                editor.DoNormalize();
                Assert.InRange(Samples(editor.SaveAsTemp(100)).Max(s => Math.Abs((int)s)), 32000, 32768);

                editor.Undo();
                Assert.Equal(Samples(tone).Max(), Samples(editor.SaveAsTemp(100)).Max());
            });
        }

        [Fact]
        public void NormalizingAn8BitSoundClipsItsLoudestSamplesInsteadOfWrappingThem()
        {
            var tone = Tone(1, "7", "pcm_u8");
            byte[] saved = null;
            Ui(() =>
            {
                using var editor = Open(tone);
                editor.DoNormalize();
                saved = WaveData(editor.SaveAsTemp(100));
            });

            var original = WaveData(tone);
            Assert.Equal(original.Length, saved.Length);
            Assert.Equal(255, saved.Max());
            // Every sample above the middle stays at least as loud.
            Assert.All(Enumerable.Range(0, original.Length).Where(i => original[i] > 128), i => Assert.InRange(saved[i], original[i], (byte)255));
        }

        [Fact]
        public void CopiedAudioPastedAtTheCursorDoublesTheSound()
        {
            var tone = Tone(1);
            Ui(() =>
            {
                using var editor = Open(tone);
                editor.SelectAll();
                editor.Copy();
                editor.SelectionStartSample = -1;
                Assert.True(editor.CanPaste);
                editor.Paste();
                Assert.Equal(Rate * 2, editor.WorkingFile.SamplesCount);
            });
        }

        [Fact]
        public void ACafFileGivesTheSamplesOfItsWave()
        {
            var tone = Tone(0.1);
            using var reader = new CafReader(File.OpenRead(Encode(tone, "tone.caf", "-c:a pcm_s16le")));
            Assert.Equal(WaveData(tone), reader.ReadData());
        }

        [Fact]
        public void AnAiffFileWithAChunkAfterItsSoundGivesTheSamplesOfItsWave()
        {
            var tone = Tone(0.1);
            using var reader = new AiffReader(File.OpenRead(Encode(tone, "tone.aiff", "-write_id3v2 1")));
            Assert.Equal(WaveData(tone), reader.ReadData());
        }

        [Fact]
        public void AnMp3FileWithALongTagIsReadFromItsFirstFrame()
        {
            var mp3 = Encode(Tone(1), "tone.mp3", "-c:a libmp3lame -metadata title=" + new string('x', 3000));
            using var reader = new Mp3Reader(File.OpenRead(mp3));
            Assert.Equal(reader.GetLengthInBytes(), reader.ReadData().Length);
        }

        [Fact]
        public void AudioPastedAtTheEndFollowsASoundWhoseStartWasDeleted()
        {
            var tone = Tone(1);
            string saved = null;
            Ui(() =>
            {
                using var editor = Open(tone);
                editor.SelectionStartSample = 0;
                editor.SelectionEndSample = 1000;
                editor.Delete();                        // the sound now starts 1000 samples into its file
                editor.SelectAll();
                editor.Copy();
                editor.SelectionStartSample = editor.WorkingFile.SamplesCount;
                editor.Paste();
                saved = editor.SaveAsTemp(100);
            });

            var rest = Samples(tone).Skip(1000).ToArray();
            Assert.Equal(rest.Concat(rest), Samples(saved));
        }
    }
}
