using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autofac;
using Dalretro.Audio;
using Microsoft.VisualStudio.Threading;
using Xunit;
using Zaldaren.Audio;
using Zaldaren.Audio.Controls;
using Zaldaren.Audio.Design;
using Zaldaren.Configuration;

namespace Zaldaren.Tests.AudioEditor
{
    /// <summary>
    /// The audio editor's jobs on its own thread (the tests' Windows Forms thread): recording
    /// narration on the stand-in device (stubs/native/winmm.c), and editing a sound through the
    /// editor control and its working file.
    /// </summary>
    public sealed class AudioEditorTests : IDisposable
    {
        private const int Rate = 44100;
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "audio-" + Path.GetRandomFileName())).FullName;

        // The encoder's own setting for where the FFmpeg tools are (the MP3 of a recording): here, the installed ones.
        static AudioEditorTests()
        {
            Zaldaren.Video.Encoder.FFMpeg.FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffmpeg")));
        }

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

        /// <summary>A 16-bit mono 44.1 kHz tone, at half scale.</summary>
        private string Tone(double seconds)
        {
            var output = Path.Combine(dir, "tone.wav");
            using var process = Process.Start(new ProcessStartInfo("ffmpeg",
                $"-nostdin -loglevel error -y -f lavfi -i sine=frequency=440:sample_rate={Rate}:duration={seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)} -af volume=0.5 -ac 1 -c:a pcm_s16le \"{output}\"")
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
        public void NarrationRecordedOnTheStandInDeviceIsSavedAsWave()
        {
            var previous = ContainerFactoryBase.Container;
            var builder = new ContainerBuilder();
            builder.RegisterInstance(new JoinableTaskFactory(new JoinableTaskContext(WindowsFormsThread.Thread, WindowsFormsThread.Context)));
            using var container = builder.Build();
            ContainerFactoryBase.UpdateContainerForTests(container);
            try
            {
                AudioListItem item = null;
                bool recorded = false;
                using var closed = new System.Threading.ManualResetEventSlim();
                WindowsFormsThread.Context.Post(_ =>
                {
                    try
                    {
                        string settings = string.Empty, defaults = string.Empty, notes = string.Empty;
                        recorded = RecordDialogWrapper.DoRecord(dir, out item, null, ref settings, ref defaults, ref notes, false);
                    }
                    finally
                    {
                        closed.Set();
                    }
                }, null);

                Click("recordbutton", TimeSpan.FromSeconds(1));
                // The pod counts down two seconds, then records.
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(4));
                Click("stopRecordingButton", TimeSpan.Zero);
                Click("okButton", TimeSpan.FromSeconds(1));
                Assert.True(closed.Wait(TimeSpan.FromSeconds(60)), "The recording dialog did not close.");

                Assert.True(recorded);
                Assert.Equal(".wav", Path.GetExtension(item.PcmWaveFileName));
                Assert.StartsWith(dir, item.PcmWaveFileName);
                var samples = Samples(item.PcmWaveFileName);
                Assert.InRange(samples.Length, Rate / 2, Rate * 4);
                Assert.All(samples, s => Assert.Equal(0, s));
                Assert.True(File.Exists(item.Mp3FilePath));
            }
            finally
            {
                ContainerFactoryBase.UpdateContainerForTests(previous);
            }
        }

        /// <summary>Clicks a button of the recording dialog, once the dialog is up, after a pause.</summary>
        private static void Click(string name, TimeSpan after)
        {
            System.Threading.Thread.Sleep(after);
            for (var attempt = 0; attempt < 100; attempt++)
            {
                var clicked = false;
                WindowsFormsThread.Context.Send(_ =>
                {
                    var form = RecordDialogWrapper.recorderform;
                    if (form != null && form.Visible && form.Controls.Find(name, true).FirstOrDefault() is System.Windows.Forms.Button button)
                    {
                        button.PerformClick();
                        clicked = true;
                    }
                }, null);
                if (clicked)
                    return;
                System.Threading.Thread.Sleep(100);
            }
            Assert.Fail("No " + name + " was shown.");
        }
    }
}
