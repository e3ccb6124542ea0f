using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VidGrab;
using Xunit;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.FFMpeg;

namespace Zaldaren.Tests.Webcam
{
    /// <summary>
    /// The webcam control over the stand-in engine (stubs/native/vidgrab.c): one camera, whose
    /// recordings ffmpeg makes at the chosen size for as long as the recording ran.
    /// </summary>
    [Collection("Ribbon forms")]
    public class WebcamRecordingTests
    {
        static WebcamRecordingTests()
        {
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffprobe")));
        }

        // As the webcam dialog records: a held recording that starts when the engine is ready.
        [Fact]
        public void AHeldRecordingOfTheChosenSizeIsSavedWhenStopped()
        {
            string file = Path.Combine(Path.GetTempPath(), "webcam-" + Path.GetRandomFileName() + ".mp4");
            var form = new Form { Size = new Size(400, 300) };
            var grabber = new VideoGrabber { Size = new Size(320, 240) };
            form.Controls.Add(grabber);
            try
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal("Stand-in Camera", grabber.VideoDevices.Split('\n').Single());
                grabber.VideoSize = grabber.VideoSizes.Split('\n').ToList().IndexOf("640x480");
                grabber.AudioRecording = true;
                grabber.HoldRecording = true;
                grabber.RecordingFileName = file;
                string started = null;
                TOnRecordingCompletedEventArgs completed = null;
                grabber.OnRecordingReadyToStart += (sender, e) => Assert.True(grabber.ResumeRecording());
                grabber.OnRecordingStarted += (sender, e) => started = e.fileName;
                grabber.OnRecordingCompleted += (sender, e) => completed = e;

                Assert.True(grabber.StartRecording());
                System.Threading.Thread.Sleep(600);
                grabber.StopRecording();

                Assert.Equal(file, started);
                Assert.True(completed.success);
                var info = MediaInfoReader.ReadMediaInfo(file);
                Assert.Equal(new Size(640, 480), info.VideoStreams.Single().Size);
                Assert.InRange(info.Duration.TotalSeconds, 0.5, 1.5);
                Assert.Single(info.AudioStreams);
            }
            finally
            {
                form.Dispose();
                File.Delete(file);
            }
        }

        // The engine keeps raising an event for the handler that stays when another one is removed.
        [Fact]
        public void AHandlerLeftAfterAnotherIsRemovedIsStillRaised()
        {
            using var grabber = new VideoGrabber();
            grabber.HoldRecording = true;
            grabber.RecordingFileName = Path.Combine(Path.GetTempPath(), "webcam-" + Path.GetRandomFileName() + ".mp4");
            int kept = 0, removed = 0;
            EventHandler leaving = (sender, e) => removed++;
            grabber.OnRecordingReadyToStart += (sender, e) => kept++;
            grabber.OnRecordingReadyToStart += leaving;
            grabber.OnRecordingReadyToStart -= leaving;

            Assert.True(grabber.StartRecording());

            Assert.Equal(1, kept);
            Assert.Equal(0, removed);
        }
    }
}
