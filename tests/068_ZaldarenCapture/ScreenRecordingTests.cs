using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Capture;
using System.Xml.Linq;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.Recording;
using Zaldaren.Capture.Settings;
using Zaldaren.Tests.Foundation;
using Zaldaren.Video.Encoder.FFMpeg;

namespace Zaldaren.Tests.Capture
{
    /// <summary>
    /// The authoring program's recording window (033's exMainForm) is not built, and nothing else in
    /// the built code implements IRecordingMainForm: the tests hand the engine a form of their own,
    /// made on the one Windows Forms thread of the test run.
    /// </summary>
    internal sealed class TestRecordingMainForm : Form, IRecordingMainForm
    {
        public ICaptureProject Project => null;

        public static TestRecordingMainForm Create()
        {
            TestRecordingMainForm form = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                form = new TestRecordingMainForm();
                form.CreateControl();
                _ = form.Handle;
            }, null);
            return form;
        }

        public void Close(bool dispose) => WindowsFormsThread.Context.Send(_ => Dispose(), null);
    }

    /// <summary>
    /// Records the capture adapter program's stand-in screen through the recording engine, as the
    /// recording window does: the adapter runs as its own process, started through CaptureStream.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public class ScreenRecordingTests
    {
        internal static readonly Rectangle Region = new Rectangle(0, 0, 32, 24);

        public ScreenRecordingTests(ProductContainerFixture fixture)
        {
            Environment.SetEnvironmentVariable("FLASHBACK_STANDIN_SCREEN", ScreenImage());
            // The encoder's own setting for where the FFmpeg tools are: here, the installed ones.
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffmpeg")) && File.Exists(Path.Combine(directory, "ffprobe")));
        }

        static string ScreenImage()
        {
            var path = Path.Combine(Path.GetTempPath(), "zaldaren-tests-capture-screen.png");
            using (var image = new Bitmap(Region.Width, Region.Height))
            {
                using (var graphics = Graphics.FromImage(image))
                {
                    graphics.Clear(Color.Green);
                }
                image.Save(path, ImageFormat.Png);
            }
            return path;
        }

        /// <summary>
        /// Starts, marks the first frame, pauses, resumes, takes a screenshot, marks the last frame
        /// and stops; returns the stopped recorder (its movie trimmed to the marked range).
        /// </summary>
        internal static Zaldaren.Capture.Recording.ScreenRecorder Record(TestRecordingMainForm form)
        {
            using (var engine = new RecordingEngineThread(form))
            using (var initialized = new ManualResetEventSlim())
            {
                engine.RecordingInitialized += (_, __) => initialized.Set();
                engine.Start(new PhysicalRect(Region), Screen.PrimaryScreen, new CaptureSettingsCache(), IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, "Notepad");
                Assert.True(initialized.Wait(TimeSpan.FromSeconds(30)));

                engine.MarkFirstFrame();
                Assert.True(engine.RecordingActive);
                // The editor cuts a pause with a few frames either side (25 frames a second here):
                // the pieces kept are about a second long, the screenshot in the second.
                Thread.Sleep(1000);
                engine.PausePlayback();
                Thread.Sleep(200);
                engine.ResumePlayback();
                Thread.Sleep(500);
                engine.TakeScreenshot();
                Thread.Sleep(500);
                engine.MarkLastFrame();
                return engine.StopAndWaitToComplete();
            }
        }

        [Fact]
        public void RecordingStartedPausedAndStoppedWritesTheMovieWithItsScreenshotEvent()
        {
            var form = TestRecordingMainForm.Create();
            Zaldaren.Capture.Recording.ScreenRecorder recorder = null;
            try
            {
                recorder = Record(form);

                Assert.NotNull(recorder);
                Assert.Equal(".fbr", Path.GetExtension(recorder.Filename));
                Assert.True(new FileInfo(recorder.Filename).Length > 0);
                Assert.StartsWith("Notepad (", recorder.DefaultRecordingName);

                // The screenshot taken while recording is the one input event (no hooks fire here),
                // made on the queue thread and kept in order.
                var inputs = recorder.InputEvents.Inputs;
                Assert.Equal(1, inputs.Count);
                var screenshot = inputs.Peek();
                Assert.Equal(InputEventType.Screenshot, screenshot.EventType);
                Assert.Equal(Region, screenshot.RecordingRect);

                // The movie keeps the marked range: the editor finds the screenshot's marker in it.
                var editor = FlashbackEditorManager.Instance.Load(recorder.Filename);
                try
                {
                    Assert.True(editor.FrameCount >= 25);
                    Assert.Equal(new Size(Region.Width, Region.Height), editor.MovieSize);
                    int frame = editor.FrameFromMarker(screenshot.MarkerID);
                    Assert.InRange(frame, 0, editor.FrameCount - 1);
                }
                finally
                {
                    FlashbackEditorManager.Instance.Close(editor);
                }
            }
            finally
            {
                recorder?.Dispose();
                form.Close(true);
                if (recorder?.Filename != null)
                {
                    File.Delete(recorder.Filename);
                }
            }
        }

        [Fact]
        public void RecordingLoadedByTheEditorManagerIsExportedAsAnMp4()
        {
            var form = TestRecordingMainForm.Create();
            Zaldaren.Capture.Recording.ScreenRecorder recorder = null;
            var movie = Path.Combine(Path.GetTempPath(), "zaldaren-tests-capture-" + Guid.NewGuid().ToString("N") + ".mp4");
            try
            {
                recorder = Record(form);
                var editor = FlashbackEditorManager.Instance.Load(recorder.Filename);
                try
                {
                    string prompt = null;
                    ProgressCancelEventHandler progress = args => prompt = args.Status;
                    FlashbackEditorManager.Instance.Progress += progress;
                    var properties = editor.GenerateMovie(movie, 0, editor.FrameCount - 1, MouseCursorVisibility.Show, true,
                        ExportFormat.MP4, KeyFrameFrequency.EverySecond, 80, null);

                    FlashbackEditorManager.Instance.Progress -= progress;
                    Assert.True(properties.Succeeded);
                    Assert.Equal(new Size(Region.Width, Region.Height), properties.MovieSize);
                    // The trimmed recording, at the editor's frame rate.
                    Assert.InRange(properties.Duration, 1000 * (editor.FrameCount - 2) / editor.FramesPerSecond, 1000 * (editor.FrameCount + 2) / editor.FramesPerSecond);
                    // The last step reported is the encoding, in the part's own words.
                    Assert.Equal("Encoding video...", prompt);
                }
                finally
                {
                    FlashbackEditorManager.Instance.Close(editor);
                }
            }
            finally
            {
                recorder?.Dispose();
                form.Close(true);
                File.Delete(movie);
                if (recorder?.Filename != null)
                {
                    File.Delete(recorder.Filename);
                }
            }
        }

        [Fact]
        public void InputEventsOfARecordingAreWrittenWithItAndReadBack()
        {
            var form = TestRecordingMainForm.Create();
            Zaldaren.Capture.Recording.ScreenRecorder recorder = null;
            try
            {
                recorder = Record(form);
                var recorded = recorder.InputEvents.Inputs.Peek();

                // As a recording writes its input events ("eventData") and reads them back.
                var xml = recorder.InputEvents.CreateXElement(null, "eventData").ToString();
                var read = new Zaldaren.Capture.InputEvents.Model.InputEvents(XElement.Parse(xml), null);

                Assert.Equal(1, read.Inputs.Count);
                var input = read.Inputs.Dequeue();
                Assert.Equal(InputEventType.Screenshot, input.EventType);
                Assert.Equal(recorded.MarkerID, input.MarkerID);
                Assert.Equal(recorded.Index, input.Index);
                Assert.Equal(recorded.RecordingRect, input.RecordingRect);
                Assert.Equal(recorded.CursorPosition, input.CursorPosition);
                Assert.Equal(recorded.EventTime, input.EventTime);
                // Reading takes the events out of the copy only.
                Assert.Equal(1, recorder.InputEvents.Inputs.Count);
            }
            finally
            {
                recorder?.Dispose();
                form.Close(true);
                if (recorder?.Filename != null)
                {
                    File.Delete(recorder.Filename);
                }
            }
        }
    }
}
