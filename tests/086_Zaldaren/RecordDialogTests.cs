using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalretro.Audio;
using Xunit;
using Zaldaren.Audio;
using Zaldaren.Audio.DataModel.Design;
using Zaldaren.Audio.Design;
using Zaldaren.Tests.Foundation;
using Zaldaren.Video.Encoder.FFMpeg;

namespace Zaldaren.Tests.AudioEditor
{
    /// <summary>
    /// Narration recorded through the record dialog, as the ribbon's record command opens it, on
    /// the stand-in sound device (stubs/native/winmm.c: one input that records silence). The
    /// recorder takes the program's JoinableTaskFactory from the product container.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class RecordDialogTests : IDisposable
    {
        // The encoder's own setting for where the FFmpeg tools are: here, the installed ones
        // (the recording is kept as WAV and encoded as MP3 through them).
        static RecordDialogTests()
        {
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffmpeg")));
        }

        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "narration-" + Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        private static Control Find(Control root, string name) =>
            root.Controls.Find(name, true).Single();

        [Fact]
        public void NarrationRecordedThroughTheRecordDialogIsSavedAsWaveAndMp3()
        {
            bool result = false;
            AudioListItem item = null;
            Exception error = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                // The user's clicks, made when the dialog is up: record, then after a second of
                // recording stop and OK.
                DateTime? recordingSince = null;
                var clicks = new Timer { Interval = 100 };
                clicks.Tick += (sender, e) =>
                {
                    var form = RecordDialogWrapper.recorderform;
                    if (form == null || !form.Visible)
                        return;
                    if (recordingSince == null)
                    {
                        recordingSince = DateTime.MaxValue;
                        form.AudioPod.StartRecording += () => recordingSince = DateTime.Now;
                        ((IButtonControl)Find(form.AudioPod, "recordbutton")).PerformClick();
                    }
                    else if (DateTime.Now - recordingSince > TimeSpan.FromSeconds(1))
                    {
                        clicks.Stop();
                        Assert.Equal(AudioStatus.Recording, form.AudioPod.Status);
                        ((IButtonControl)Find(form.AudioPod, "stopbutton")).PerformClick();
                        ((IButtonControl)Find(form, "okButton")).PerformClick();
                    }
                };
                try
                {
                    clicks.Start();
                    string settings = string.Empty, defaults = string.Empty, notes = "Slide 1";
                    result = RecordDialogWrapper.DoRecord(dir, out item, null, ref settings, ref defaults, ref notes, false);
                }
                catch (Exception exception)
                {
                    error = exception;
                }
                finally
                {
                    clicks.Dispose();
                }
            }, null);
            if (error != null)
                throw new Exception("The record dialog failed.", error);

            Assert.True(result);
            Assert.Equal(dir, Path.GetDirectoryName(item.PcmWaveFileName));
            using (var reader = new WaveReader(File.OpenRead(item.PcmWaveFileName)))
            {
                var data = reader.ReadData();
                Assert.InRange(data.Length, 44100, 44100 * 2 * 4);
                Assert.Single(data.Distinct());         // the stand-in device records silence
            }
            Assert.True(new FileInfo(item.Mp3FilePath).Length > 0);
        }
    }
}
