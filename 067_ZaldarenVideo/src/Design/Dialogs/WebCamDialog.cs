using System;
using System.Drawing;
using System.Windows.Forms;
using VidGrab;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Video.Design.Dialogs
  {
  /// <summary>
  /// Records a webcam take into RecordingFileName while the webcam's picture shows: the record
  /// button starts a held recording, resumed once the grabber is ready to write, and stops it when
  /// pressed again. OK is enabled once a take is recorded (RecordedVideo).
  /// </summary>
  public sealed class WebCamDialog : BaseDialogForm
    {
    private readonly VideoGrabber videoGrabber = new VideoGrabber { Location = new Point(8, 8), Size = new Size(320, 240) };
    private readonly MetroButton recordButton = new MetroButton { Location = new Point(8, 256), Text = Properties.Resources.TOOLTIP_CAPTURE_TITLE };
    private bool recording;

    public WebCamDialog()
      {
      ClientSize = new Size(336, 340);
      videoGrabber.AudioRecording = true;
      videoGrabber.HoldRecording = true;
      // The grabber may raise its events off the UI thread.
      videoGrabber.OnRecordingReadyToStart += (sender, e) => this.InvokeIfRequired(() => videoGrabber.ResumeRecording());
      videoGrabber.OnRecordingCompleted += (sender, e) => this.InvokeIfRequired(() =>
        {
        RecordedVideo = e.success ? videoGrabber.RecordingFileName : null;
        okButton.Enabled = RecordedVideo != null;
        });
      recordButton.Click += recordButton_Click;
      okButton.Enabled = false;
      Controls.Add(videoGrabber);
      Controls.Add(recordButton);
      }

    public string RecordingFileName { get; set; }

    public string RecordedVideo { get; private set; }

    private void recordButton_Click(object sender, EventArgs e)
      {
      if (recording)
        {
        recording = false;
        videoGrabber.StopRecording();
        }
      else
        {
        videoGrabber.RecordingFileName = RecordingFileName;
        recording = videoGrabber.StartRecording();
        }

      recordButton.Text = recording ? Properties.Resources.WebcamStop : Properties.Resources.TOOLTIP_CAPTURE_TITLE;
      }
    }
  }
