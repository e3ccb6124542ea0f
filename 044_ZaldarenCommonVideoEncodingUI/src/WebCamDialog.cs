using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Common.Video.Encoding.UI.Properties;
using Zaldaren.Design;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Win32;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;
using VidGrab;
using Environment=System.Environment;
using Rectangle=System.Drawing.Rectangle;

namespace Zaldaren.Common.Video.Encoding.UI
{
   /// <summary>
   /// Modal dialog that previews a webcam, counts down, records to a temporary file, plays the take
   /// back and copies it to a folder the user picks. Flow is driven by currentMode, and ToggleUI
   /// sets the controls for each mode.
   /// </summary>
   public class WebCamDialog : BaseDialogForm
   {
      private string recordedVideo;
      private Mode currentMode = Mode.None;
      /// <summary>
      /// Milliseconds of countdown left at the start. The recording is resumed when the countdown
      /// starts, so the first 3000 ms of every file hold the countdown. Playback and the duration
      /// labels skip that span.
      /// </summary>
      public static readonly int CountDownTimerStart = 3000;
      /// <summary>
      /// The countdown ends once the remaining value drops below this. With 1000 ms ticks that is
      /// 3000 → 2000 → 1000 → 0, so "3", "2" and "1" are each shown for one second.
      /// </summary>
      public static readonly int CountDownTimerEnd = 1000;
      private int countDownValue;
      private Timer countDownTimer;
      private long recordStartTicks;
      private long recordResumeTicks;
      private long recordStopTicks;
      private TimeSpan recordingTime;
      private Timer playbackTimer;
      private Timer waitTimer;
      private bool loading;
      private IContainer components;
      private VideoGrabber videoGrabber;
      private ButtonEx buttonExDelete;
      private Panel panelCountdown;
      private ThreeStateButton threeStateButtonRecord;
      private ThreeStateButton threeStateButtonStop;
      private ThreeStateButton threeStateButtonPlay;
      private LinkLabelEx linkLabelExMore;
      private DoubleBufferedLabel labelRecordingTime;
      private Panel panelDeviceSettings;
      private LinkLabelEx linkLabelExVideoDeviceSettings;
      private Label labelAudioDevice;
      private Label labelVideoSize;
      private ComboBox comboBoxAudioDevice;
      private ComboBox comboBoxVideoSize;
      private ComboBox comboBoxVideoDevice;
      private Label labelVideo;
      private Label labelVideoDevice;
      /// <summary>
      /// Used as ASFVideoBitRate unless the VideoCaptureBitRate config setting parses as an
      /// integer.
      /// </summary>
      private static readonly int DefaultCaptureBitRate = 2202010;
      private static readonly int DefaultCaptureQuality = 100;
      private static readonly int DefaultCaptureAVISizeMB = 100;
      /// <summary>
      /// Watchdog for the asynchronous grabber operations. If the matching grabber event has not
      /// stopped waitTimer within 5 s, waitTimer_Tick reports a failure for the operation named by
      /// waitMode.
      /// </summary>
      private static readonly int WaitTimeoutMilliseconds = 5000;

      /// <summary>
      /// Returns true only when the dialog closed with OK and a file was saved. capturedVideoFile
      /// is then the path the user chose. Otherwise the argument is left untouched.
      /// </summary>
      public static bool Show (ref string capturedVideoFile)
      {
         using (WebCamDialog dlg = new WebCamDialog())
         {
            if (dlg.ShowDialog() == DialogResult.OK)
            {
               if (!string.IsNullOrEmpty(dlg.RecordedVideo))
               {
                  capturedVideoFile = dlg.RecordedVideo;
                  return true;
               }
               return false;
            }
            return false;
         }
      }

      /// <summary>
      /// Plain substring test on the path. Any path that contains the workspace temp directory text
      /// counts as captured.
      /// </summary>
      public static bool IsCaptured (string videoFile)
      {
         // Captured videos only exist in the temp folder

         if (videoFile.Contains(Workspace.TempDirectory))
         {
            return true;
         }

         return false;
      }

      public string RecordedVideo
      {
         get { return recordedVideo; }
      }

      /// <summary>
      /// Starts true because OnLoad calls ToggleExpansion once, so the dialog opens collapsed.
      /// </summary>
      private bool expanded = true;
      /// <summary>
      /// Names the operation waitTimer is guarding. It is set just before each waitTimer.Start so
      /// that waitTimer_Tick knows which failure to report.
      /// </summary>
      private Mode waitMode = Mode.ReadyToRecord;

      public WebCamDialog()
      {
         // This call is required by the Windows Form Designer.

         InitializeComponent();
         HelpIndex = 4;
         // The countdown and "No Signal" panel covers exactly the video area and is shown in place
         // of it.
         panelCountdown.Location = videoGrabber.Location;
         panelCountdown.Size = videoGrabber.Size;
         // Play and Record share one spot. ToggleUI never shows both at once.
         threeStateButtonPlay.Location = threeStateButtonRecord.Location;
         countDownTimer = new Timer();
         countDownTimer.Interval = 1000;
         countDownTimer.Tick += new EventHandler(countDownTimer_Tick);
         recordingTime = new TimeSpan();
         playbackTimer = new Timer();
         playbackTimer.Interval = 100;
         playbackTimer.Tick += new EventHandler(playbackTimer_Tick);
         waitTimer = new Timer();
         waitTimer.Interval = WaitTimeoutMilliseconds;
         waitTimer.Tick += new EventHandler(waitTimer_Tick);
      }

      /// <summary>
      /// loading stays true while the combo boxes are filled. Their SelectedIndexChanged handlers
      /// call StartPreview, which returns early in that case, so the preview starts only once,
      /// after every selection is in place.
      /// </summary>
      protected override void OnLoad (EventArgs e)
      {
         base.OnLoad(e);

         loading = true;

         // Setup the video grabber
         LoadVideoGrabber();
         LoadVideoDevicesComboBox();
         LoadAudioDevicesComboBox();
         LoadVideoSizesComboBox(true);

         ToggleExpansion();

         loading = false;

         // Start the preview
         StartPreview();

         // Leave the "No Signal" state set by a failed StartPreview. Any other outcome, including
         // Waiting, is treated as ready.
         if (currentMode != Mode.NoSignal)
         {
            currentMode = Mode.ReadyToRecord;
            ToggleUI(currentMode);
         }
      }

      private void LoadVideoGrabber ()
      {
         // Assigned here at run time; the designer value is replaced before any capture starts.
         videoGrabber.LicenseString = "YOUR_VIDGRAB_LICENSE_KEY";
         videoGrabber.FrameGrabber = TFrameGrabber.fgNone;
         videoGrabber.VideoRenderer = TVideoRenderer.vrSmartX;
         // The microphone is recorded but not played through the speakers while previewing.
         videoGrabber.AudioDeviceRendering = false;
         videoGrabber.AudioRecording = true;
         // With recording held, StartRecording only prepares the file and raises
         // OnRecordingReadyToStart. Writing begins when StartCountDown calls ResumeRecording,
         // which is what lets the countdown be timed from that moment.
         videoGrabber.HoldRecording = true;
         videoGrabber.OnRecordingReadyToStart += videoGrabber_OnRecordingReadyToStart;
         videoGrabber.OnRecordingStarted += videoGrabber_OnRecordingStarted;
         videoGrabber.OnRecordingCompleted += videoGrabber_OnRecordingCompleted;
         videoGrabber.OnDeviceArrivalOrRemoval += videoGrabber_OnDeviceArrivalOrRemoval;
         videoGrabber.OnDeviceLost += videoGrabber_OnDeviceLost;
         videoGrabber.OnPlayerEndOfStream += videoGrabber_OnPlayerEndOfStream;
         videoGrabber.OnPreviewStarted += videoGrabber_OnPreviewStarted;
         videoGrabber.OnPlayerOpened += videoGrabber_OnPlayerOpened;
         videoGrabber.OnFrameProgress += videoGrabber_OnFrameProgress;
         // Gives the grabber focus, so the first key press doesn't go to a button.
         videoGrabber.Select();
      }

      private void LoadVideoDevicesComboBox ()
      {
         // Default to any saved device
         string videoDevice = RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "VideoRecordingDevice");
         // A saved name is used only if the device is still attached. Otherwise the grabber's
         // current device is used, and failing that LoadDevicesComboBox falls back to the first
         // entry.
         if (string.IsNullOrEmpty(videoDevice) || !videoGrabber.VideoDevices.Contains(videoDevice))
         {
            // Default to the VidGrab selected device or the first one found
            videoDevice = videoGrabber.VideoDeviceName;
         }

         LoadDevicesComboBox(comboBoxVideoDevice, videoGrabber.VideoDevices, videoDevice, "", "");
      }

      private void LoadAudioDevicesComboBox ()
      {
         // Default to any saved device
         string audioDevice = RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "AudioRecordingDevice");
         // "None" is not in AudioDevices but is a valid saved choice, because it is added to the
         // combo box as an extra entry.
         if (string.IsNullOrEmpty(audioDevice) || (!videoGrabber.AudioDevices.Contains(audioDevice) && (audioDevice != "None")))
         {
            // Default to the VidGrab selected device or the first one found
            audioDevice = videoGrabber.AudioDeviceName;
         }

         LoadDevicesComboBox(comboBoxAudioDevice, videoGrabber.AudioDevices, audioDevice, "", "None");
      }

      /// <summary>
      /// Pass false after a device switch so the new device's own current size is used instead of a
      /// saved size that may not exist on it. The saved size must match a VideoSizes entry of the
      /// form "640x480".
      /// </summary>
      private void LoadVideoSizesComboBox (bool retrieveSavedSetting)
      {
         string width = RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "VideoRecordingWidth");
         string height = RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "VideoRecordingHeight");
         if ((!retrieveSavedSetting) || string.IsNullOrEmpty(width) || string.IsNullOrEmpty(height) || !videoGrabber.VideoSizes.Contains(width + "x" + height))
         {
            width = videoGrabber.VideoWidth.ToString();
            height = videoGrabber.VideoHeight.ToString();
         }

         LoadDevicesComboBox(comboBoxVideoSize,
                             videoGrabber.VideoSizes,
                             width + "x" + height,
                             "default", "");
      }

      /// <summary>
      /// devicesList is newline-separated, and a trailing '\r' is trimmed from each line. Blank
      /// lines are skipped. excludedEntries is matched with string.Contains, so any entry that is a
      /// substring of it is dropped. An empty excludedEntries drops nothing. Setting a selection
      /// raises SelectedIndexChanged, which applies the choice to the grabber. An empty list leaves
      /// the box with no selection.
      /// </summary>
      private void LoadDevicesComboBox (ComboBox deviceComboBox, string devicesList, string selectedDevice, string excludedEntries, string addedEntry)
      {
         deviceComboBox.Items.Clear();
         if (!string.IsNullOrEmpty(addedEntry))
         {
            // The extra entry is added first, so it takes index 0 and becomes the fallback
            // selection.
            deviceComboBox.Items.Add(addedEntry);
         }
         char[] charsToTrim = { '\r' };
         foreach (string entry in devicesList.Split('\n'))
         {
            string devicesEntry = entry.Trim(charsToTrim);
            if (!string.IsNullOrEmpty(devicesEntry) && !excludedEntries.Contains(devicesEntry))
            {
               deviceComboBox.Items.Add(devicesEntry);
            }
         }
         if ((!string.IsNullOrEmpty(selectedDevice)) && (deviceComboBox.Items.Contains(selectedDevice)))
         {
            deviceComboBox.SelectedItem = selectedDevice;
         }
         else
         {
            if (deviceComboBox.Items.Count > 0)
            {
               deviceComboBox.SelectedIndex = 0;
            }
         }
      }

      /// <summary>
      /// Keeps the device lists in step with hot-plugged hardware. A returning video device is
      /// selected and previewed again. A new audio device replaces "None" automatically.
      /// </summary>
      private void videoGrabber_OnDeviceArrivalOrRemoval (object sender, TOnDeviceArrivalOrRemovalEventArgs e)
      {
         // Add the device back into the lists

         if (e.isDeviceArrival)
         {
            if (e.isVideoDevice)
            {
               if (comboBoxVideoDevice.Items.Contains(e.deviceName))
               {
                  // Don't add duplicates but switch to it

                  comboBoxVideoDevice.SelectedItem = e.deviceName;

                  // Start it up

                  StartPreview();
               }
               else
               {
                  // Add it

                  comboBoxVideoDevice.Items.Add(e.deviceName);
                  // The first video device to appear is selected. The selection change runs
                  // comboBoxVideoDevice_SelectedIndexChanged, which starts the preview.
                  if (comboBoxVideoDevice.Items.Count == 1)
                  {
                     comboBoxVideoDevice.SelectedIndex = 0;
                  }
               }
            }
            else
            {
               if (comboBoxAudioDevice.Items.Contains(e.deviceName))
               {
                  // Don't add duplicates but switch to it

                  comboBoxAudioDevice.SelectedItem = e.deviceName;
               }
               else
               {
                  // Add it

                  comboBoxAudioDevice.Items.Add(e.deviceName);

                  if (comboBoxAudioDevice.SelectedItem.ToString() == "None")
                  {
                     // Start using it at once

                     comboBoxAudioDevice.SelectedItem = e.deviceName;
                  }
               }
            }
         }
         else
         {
            if (e.isVideoDevice)
            {
               // Removal of the selected video device empties the size list, so the next device
               // loads its own sizes instead of inheriting stale ones.
               if (e.deviceName == comboBoxVideoDevice.SelectedItem.ToString())
               {
                  // Clear the dimensions so the next auto-selected device
                  // will retrieve the appropriate ones
                  comboBoxVideoSize.Items.Clear();
               }

               // Remove it from the list

               comboBoxVideoDevice.Items.Remove(e.deviceName);
            }
            else
            {
               if (e.deviceName == comboBoxAudioDevice.SelectedItem.ToString())
               {
                  // The selected audio device vanished, so audio recording is switched off through
                  // the "None" handler before the entry is removed.
                  comboBoxAudioDevice.SelectedItem = "None";
               }

               // Remove it from the list

               comboBoxAudioDevice.Items.Remove(e.deviceName);
            }
         }

      }

      /// <summary>
      /// Ignored during Playback, since the file is already recorded. In every other listed mode
      /// the capture is torn down and the dialog drops to "No Signal". Only an interrupted
      /// recording is reported as an error.
      /// </summary>
      private void videoGrabber_OnDeviceLost (object sender, EventArgs e)
      {
         if ((currentMode == Mode.ReadyToRecord) || (currentMode == Mode.CountdownToRecording) || (currentMode == Mode.Recording) || (currentMode == Mode.Waiting))
         {
            // You don't want to lose the device while in the middle of recording so indicate that

            if (currentMode == Mode.Recording)
            {
               MessageBoxEx.ShowError(Resources.ERROR_VIDEO_CAPTURE_FAILED, MessageBoxButtons.OK);
            }
            CleanUp();
            currentMode = Mode.NoSignal;
            ToggleUI(currentMode);
         }
      }

      /// <summary>
      /// Both arguments are milliseconds from the start of the file. The countdown span is
      /// subtracted and negatives clamp to 0. With playbackTime 4500 and recordedTime 13000, the
      /// label shows 1.5 s / 10 s.
      /// </summary>
      private void UpdateDurationLabel (int playbackTime, int recordedTime)
      {
         float playbackTimeToShow = Math.Max(0, playbackTime - CountDownTimerStart);
         float recordedTimeToShow = Math.Max(0, recordedTime - CountDownTimerStart);

         labelRecordingTime.DisplayText = TypeToUIConverter.TimeToString(playbackTimeToShow, 1000 * 60, false) + " / " + TypeToUIConverter.TimeToString(recordedTimeToShow, 1000 * 60, false);
      }

      private void PlaybackTimerHandler ()
      {
         // Player positions are in 100 ns ticks. Dividing by TicksPerMillisecond (10,000) gives
         // milliseconds.
         int playbackTime = (int)(videoGrabber.PlayerTimePosition / TimeSpan.TicksPerMillisecond);
         int recordedTime = (int)(videoGrabber.PlayerDuration / TimeSpan.TicksPerMillisecond);
         UpdateDurationLabel(playbackTime, recordedTime);
      }

      private void playbackTimer_Tick (object sender, EventArgs e)
      {
         // Invoke marshals the label update to the UI thread.
         Invoke((PlaybackTimerDelegate)PlaybackTimerHandler);
      }

      private void RecordingTimerHandler ()
      {
         // Negative during the first 3000 ms of the file, which is the countdown, and nothing is
         // shown then.
         float recordedTimeToShow = (float)recordingTime.TotalMilliseconds - CountDownTimerStart;
         if (recordedTimeToShow >= 0)
         {
            labelRecordingTime.DisplayText = TypeToUIConverter.TimeToString(recordedTimeToShow, 1000 * 60, false);
         }
      }

      private void recordingTimer_Tick (object sender, EventArgs e)
      {
         long newRecordTicks = DateTime.Now.Ticks;
         recordingTime = new TimeSpan(newRecordTicks - recordResumeTicks);
         BeginInvoke((RecordingTimerDelegate)RecordingTimerHandler);
      }

      private delegate void CountDownTimerDelegate ();
      /// <summary>
      /// Runs once a second on the UI thread. The panel repaints the new number until the value
      /// drops below CountDownTimerEnd, then recording mode is shown.
      /// </summary>
      private void CountDown ()
      {
         countDownValue -= countDownTimer.Interval;
         if (countDownValue < CountDownTimerEnd)
         {
            countDownTimer.Stop();
            currentMode = Mode.Recording;
            ToggleUI(currentMode);
         }
         else
         {
            panelCountdown.Invalidate();
         }
      }

      private void countDownTimer_Tick (object sender, EventArgs e)
      {
         Invoke((CountDownTimerDelegate)CountDown);
      }

      private void videoGrabber_OnRecordingCompleted (object sender, TOnRecordingCompletedEventArgs e)
      {
         recordStopTicks = DateTime.Now.Ticks;
      }

      private void videoGrabber_OnRecordingStarted (object sender, TOnFileNotificationEventArgs e)
      {
         recordStartTicks = DateTime.Now.Ticks;
      }

      private delegate void StartCountDownHandler ();
      /// <summary>
      /// Runs when the held recording is ready. Resuming starts the file, so recordResumeTicks and
      /// the countdown begin at the same moment as the file's first frame.
      /// </summary>
      private void StartCountDown ()
      {
         // Stopped first so the watchdog can't fire a capture failure while the countdown is
         // running.
         waitTimer.Stop();

         // Start at the appropriate time on multiplexed devices

         if (videoGrabber.ResumeRecording())
         {
            UseWaitCursor = false;
            recordResumeTicks = DateTime.Now.Ticks;
            countDownValue = CountDownTimerStart;
            panelCountdown.Invalidate();
            countDownTimer.Start();
         }
         else
         {
            MessageBoxEx.ShowError(Resources.ERROR_VIDEO_CAPTURE_FAILED, MessageBoxButtons.OK);
            // Only the UI is switched. currentMode is left as it was.
            ToggleUI(Mode.NoSignal);
         }
      }

      /// <summary>
      /// The grabber may raise this off the UI thread, so the call is marshalled when needed.
      /// </summary>
      private void videoGrabber_OnRecordingReadyToStart (object sender, EventArgs e)
      {
         if (InvokeRequired)
         {
            Invoke((StartCountDownHandler)StartCountDown);
         }
         else
         {
            StartCountDown();
         }
      }

      private void videoGrabber_OnPlayerEndOfStream (object sender, EventArgs e)
      {
         playbackTimer.Stop();
         // On end of stream both sides of the label show the full duration, so it reads as the
         // recorded length twice.
         UpdateDurationLabel((int)videoGrabber.PlayerDuration / (int)TimeSpan.TicksPerMillisecond, (int)videoGrabber.PlayerDuration / (int)TimeSpan.TicksPerMillisecond);
      }

      private delegate void SwitchToReadyToRecordHandler ();
      /// <summary>
      /// The preview-started event ends the preview watchdog.
      /// </summary>
      private void SwitchToReadyToRecord ()
      {
         waitTimer.Stop();
         currentMode = Mode.ReadyToRecord;
         ToggleUI(currentMode);
      }

      private void videoGrabber_OnPreviewStarted (object sender, EventArgs e)
      {
         if (InvokeRequired)
         {
            Invoke((SwitchToReadyToRecordHandler)SwitchToReadyToRecord);
         }
         else
         {
            SwitchToReadyToRecord();
         }
      }

      private delegate void SwitchToPlaybackHandler ();
      /// <summary>
      /// The player-opened event ends the playback watchdog. Passing CountDownTimerStart as the
      /// position makes the label start at 0, because the player opened 3000 ms into the file.
      /// </summary>
      private void SwitchToPlayback ()
      {
         waitTimer.Stop();
         currentMode = Mode.Playback;
         ToggleUI(currentMode);
         UpdateDurationLabel(CountDownTimerStart, (int)videoGrabber.PlayerDuration / (int)TimeSpan.TicksPerMillisecond);
      }

      private void videoGrabber_OnPlayerOpened (object sender, EventArgs e)
      {
         if (InvokeRequired)
         {
            Invoke((SwitchToPlaybackHandler)SwitchToPlayback);
         }
         else
         {
            SwitchToPlayback();
         }
      }

      /// <summary>
      /// Elapsed recording time comes from the frame's own timestamp, not from the wall clock. The
      /// label is updated only while recording, and BeginInvoke avoids blocking the grabber's
      /// thread.
      /// </summary>
      private void videoGrabber_OnFrameProgress (object sender, TOnFrameProgressEventArgs e)
      {
         int hour = videoGrabber.GetFrameInfo(e.frameId, TFrameInfoId.fiHour);
         int min = videoGrabber.GetFrameInfo(e.frameId, TFrameInfoId.fiMin);
         int sec = videoGrabber.GetFrameInfo(e.frameId, TFrameInfoId.fiSec);
         int ms = videoGrabber.GetFrameInfo(e.frameId, TFrameInfoId.fiMs);
         recordingTime = new TimeSpan(0, hour, min, sec, ms);

         // Update on UI thread

         if (currentMode == Mode.Recording)
         {
            BeginInvoke((RecordingTimerDelegate)RecordingTimerHandler);
         }
      }

      /// <summary>
      /// Stores what the grabber is using now, not the combo box text, so next time the same device
      /// and size are restored. The size index is converted back to width and height, because
      /// LoadVideoSizesComboBox matches on "WxH".
      /// </summary>
      private void SaveDeviceState ()
      {
         RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "VideoRecordingDevice", videoGrabber.VideoDeviceName);
         RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "AudioRecordingDevice", videoGrabber.AudioDeviceName);

         int width = 0;
         int height = 0;
         videoGrabber.GetVideoSizeFromIndex(videoGrabber.VideoSize, out width, out height);

         RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "VideoRecordingWidth", width.ToString());
         RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "VideoRecordingHeight", height.ToString());
      }

      /// <summary>
      /// Ignored while already recording. Device state is saved before anything can fail, so the
      /// user's choices persist even if capture doesn't start. Any exception leaves the dialog in
      /// "No Signal".
      /// </summary>
      private void Record ()
      {
         if (currentMode != Mode.Recording)
         {
            SaveDeviceState();

            try
            {
               // Clear previous play state variables

               countDownValue = -1;
               currentMode = Mode.CountdownToRecording;
               ToggleUI(currentMode);

               // Clear duration

               recordingTime = new TimeSpan();

               // Initialize as WMV recording (VidGrab prefers and uses it first)

               InitializeWMVRecording();
               if (!StartRecording())
               {
                  // WMV recording not supported or the right codecs are not installed...
                  // AVI files only work on XP and less due to a 2GB limit

                  if (!OS.IsWinXPOrAbove)
                  {
                     // Initialize as AVI recording (fallback)

                     InitializeAVIRecording();
                     if (!StartRecording())
                     {
                        MessageBoxEx.ShowError(Resources.ERROR_VIDEO_CAPTURE_FAILED, MessageBoxButtons.OK);
                        currentMode = Mode.NoSignal;
                        ToggleUI(currentMode);
                     }
                  }
                  else
                  {
                     MessageBoxEx.ShowError(Resources.ERROR_VIDEO_CAPTURE_FAILED, MessageBoxButtons.OK);
                     currentMode = Mode.NoSignal;
                     ToggleUI(currentMode);
                  }
               }
            }
            catch (Exception)
            {
               currentMode = Mode.NoSignal;
               ToggleUI(currentMode);
            }
         }
      }

      /// <summary>
      /// AVI capture goes to a preallocated temp file that is not copied elsewhere after recording.
      /// StopRecording plays PreallocCapFileName directly for that reason. The size is taken from
      /// VideoCaptureAVISizeMB only if it parses as an invariant-culture integer; otherwise 100 MB
      /// is kept.
      /// </summary>
      private void InitializeAVIRecording ()
      {
         videoGrabber.RecordingMethod = TRecordingMethod.rmFile;
         videoGrabber.PreallocCapFileEnabled = true;
         videoGrabber.PreallocCapFileCopiedAfterRecording = false;
         videoGrabber.PreallocCapFileName = Workspace.GetTempFileName(".avi");
         videoGrabber.PreallocCapFileSizeInMB = DefaultCaptureAVISizeMB;
         object configSetting = AssemblySettings.GetConfig()["VideoCaptureAVISizeMB"];
         if (configSetting != null)
         {
            try
            {
               videoGrabber.PreallocCapFileSizeInMB = int.Parse(configSetting.ToString(), CultureInfo.InvariantCulture);
            }
            catch { /* Ignore */ }
         }
      }

      /// <summary>
      /// WMV capture writes straight to RecordingFileName. The bit rate and quality config settings
      /// are each read on their own, and a missing or unparsable value keeps its default.
      /// </summary>
      private void InitializeWMVRecording ()
      {
         videoGrabber.RecordingMethod = TRecordingMethod.rmASF_File;
         videoGrabber.RecordingFileName = Workspace.GetTempFileName(".wmv");
         videoGrabber.ASFVideoBitRate = DefaultCaptureBitRate;
         object configSetting = AssemblySettings.GetConfig()["VideoCaptureBitRate"];
         if (configSetting != null)
         {
            try
            {
               videoGrabber.ASFVideoBitRate = int.Parse(configSetting.ToString(), CultureInfo.InvariantCulture);
            }
            catch { /* Ignore */ }
         }
         videoGrabber.ASFVideoQuality = DefaultCaptureQuality;
         configSetting = AssemblySettings.GetConfig()["VideoCaptureQuality"];
         if (configSetting != null)
         {
            try
            {
               videoGrabber.ASFVideoQuality = int.Parse(configSetting.ToString(), CultureInfo.InvariantCulture);
            }
            catch { /* Ignore */ }
         }
      }

      /// <summary>
      /// Returns false on failure or on any exception. The watchdog and Waiting mode are set up
      /// before the call, because OnRecordingReadyToStart may fire during it. On success the
      /// watchdog stays running until StartCountDown stops it. On failure the caller switches modes
      /// and the timer is left running.
      /// </summary>
      private bool StartRecording ()
      {
         try
         {
            waitMode = Mode.CountdownToRecording;
            waitTimer.Start();
            currentMode = Mode.Waiting;
            ToggleUI(currentMode);
            if (videoGrabber.StartRecording())
            {
               return true;
            }

            return false;
         }
         catch (Exception)
         {
            return false;
         }
      }

      /// <summary>
      /// Stops writing, then opens the take in the player without starting it. AutoStartPlayer is
      /// off so playback waits for the Play button. Opening at CountDownTimerStart ms (3000 ×
      /// 10,000 = 30,000,000 ticks) skips the recorded countdown. If the open fails, the dialog
      /// closes with Cancel.
      /// </summary>
      private void StopRecording ()
      {
         try
         {
            UseWaitCursor = true;
            countDownValue = -1;
            panelCountdown.Visible = true;
            videoGrabber.StopRecording();
            videoGrabber.AutoStartPlayer = false;

            // The player must read from whichever file the chosen recording method wrote.
            if (videoGrabber.RecordingMethod == TRecordingMethod.rmASF_File)
            {
               videoGrabber.PlayerFileName = videoGrabber.RecordingFileName;
            }
            else
            {
               // Assume .avi
               videoGrabber.PlayerFileName = videoGrabber.PreallocCapFileName;
            }

            waitMode = Mode.Playback;
            waitTimer.Start();
            currentMode = Mode.Waiting;
            ToggleUI(currentMode);
            // The watchdog and Waiting mode are set before opening, because OnPlayerOpened may
            // fire during the call and switch to Playback.
            if (!videoGrabber.OpenPlayerAtTimePositions(CountDownTimerStart * TimeSpan.TicksPerMillisecond, 0, true, false))
            {
               MessageBoxEx.ShowError(Resources.ERROR_VIDEO_CANNOT_OPEN_CAPTURED, MessageBoxButtons.OK);
               DialogResult = DialogResult.Cancel;
            }
         }
         catch (Exception)
         {
            MessageBoxEx.ShowError(Resources.ERROR_VIDEO_CANNOT_OPEN_CAPTURED, MessageBoxButtons.OK);
            DialogResult = DialogResult.Cancel;
         }
      }

      /// <summary>
      /// Restarts the preview on the current device and size. The watchdog and Waiting are set
      /// before StartPreview because OnPreviewStarted may switch to ReadyToRecord during the call.
      /// That is why a true result just returns without touching currentMode.
      /// </summary>
      private void StartPreview ()
      {
         // Check the loading flag as we don't want to preview while loading as it will load the currently selected video size as default,
         // so you'll get unnecessary messages about video size changes.
         if (loading)
            return;

         UseWaitCursor = true;
         countDownValue = -1;
         panelCountdown.Show();
         videoGrabber.StopPreview();
         waitTimer.Start();
         waitMode = Mode.ReadyToRecord;
         currentMode = Mode.Waiting;
         ToggleUI(currentMode);
         if (videoGrabber.StartPreview())
         {
            return;
         }
         currentMode = Mode.NoSignal;
         ToggleUI(currentMode);
      }

      /// <summary>
      /// Returns the first free "CaptureNNN" name in the directory, with NNN zero-padded to three
      /// digits, for example Capture001.wmv, then Capture002.wmv. After 101 tries it returns the
      /// last name even if it exists. The save dialog's overwrite prompt then covers the clash.
      /// </summary>
      private string GenerateCaptureFileName (string directory)
      {
         string capture = "Capture";
         string ext = "";

         if (videoGrabber.RecordingMethod == TRecordingMethod.rmASF_File)
         {
            ext = ".wmv";
         }
         else
         {
            // Default to .avi
            ext = ".avi";
         }

         int index = 0;
         string final;
         do
         {
            index++;
            final = capture + index.ToString("000") + ext;
         } while ((System.IO.File.Exists(Path.Combine(directory, final))) && (index <= 100) /* Protect huge loop */);

         return final;
      }

      /// <summary>
      /// Stops every timer and shuts down only what the current mode has running: recording, player
      /// or preview. In NoSignal and Waiting only the timers are stopped.
      /// </summary>
      private void CleanUp ()
      {
         playbackTimer.Stop();
         countDownTimer.Stop();
         waitTimer.Stop();
         if (currentMode == Mode.Recording)
         {
            videoGrabber.StopRecording();
            videoGrabber.PlayerFileName = videoGrabber.RecordingFileName;
         }
         else if (currentMode == Mode.Playback)
         {
            videoGrabber.StopPlayer();
            videoGrabber.ClosePlayer();
         }
         else if (currentMode == Mode.ReadyToRecord)
         {
            videoGrabber.StopPreview();
         }
      }

      private void threeStateButtonRecord_MouseClick (object sender, MouseEventArgs e)
      {
         Record();
      }

      private void threeStateButtonPlay_MouseClick (object sender, MouseEventArgs e)
      {
         // Play only works once a take is open in the player.
         if (currentMode == Mode.Playback)
         {
            // Update the label clock

            playbackTimer.Start();

            // Start playback

            videoGrabber.RunPlayer();
         }
      }

      private void threeStateButtonStop_MouseClick (object sender, MouseEventArgs e)
      {
         if (currentMode == Mode.Recording)
         {
            StopRecording();
         }
         else if (currentMode == Mode.Playback)
         {
            // Make sure we're playing!

            if (videoGrabber.PlayerState == TPlayerState.psRunning)
            {
               // Update the label clock

               playbackTimer.Stop();

               // Stop playback

               videoGrabber.StopPlayer();
               // Position CountDownTimerStart shows 0 on the left, matching the label right after
               // opening.
               UpdateDurationLabel(CountDownTimerStart, (int)(videoGrabber.PlayerDuration / TimeSpan.TicksPerMillisecond));
            }
         }
      }

      /// <summary>
      /// Discards the take by closing the player and going back to a live preview. The temp file
      /// itself is not deleted here.
      /// </summary>
      private void buttonExDelete_Click (object sender, EventArgs e)
      {
         if (currentMode == Mode.Playback)
         {
            // Switch to preview

            countDownValue = -1;
            videoGrabber.PlayerFileName = "";
            videoGrabber.ClosePlayer();

            StartPreview();
         }
      }

      /// <summary>
      /// Applies the device by name, then reloads its sizes without the saved size. A preview
      /// restart happens only when nothing is recording or playing.
      /// </summary>
      private void comboBoxVideoDevice_SelectedIndexChanged (object sender, EventArgs e)
      {
         // Switching the video device will reload the video sizes for that device
         videoGrabber.VideoDevice = videoGrabber.VideoDeviceIndex(comboBoxVideoDevice.SelectedItem.ToString());
         LoadVideoSizesComboBox(false);

         if ((currentMode == Mode.ReadyToRecord) || (currentMode == Mode.NoSignal))
         {
            // Start the preview with the new device

            StartPreview();
         }
      }

      private void comboBoxVideoSize_SelectedIndexChanged (object sender, EventArgs e)
      {
         // Stop
         int width = 0;
         int height = 0;
         videoGrabber.GetVideoSizeFromIndex(videoGrabber.VideoSize, out width, out height);

         // Change
         videoGrabber.VideoSize = videoGrabber.VideoSizeIndex(comboBoxVideoSize.SelectedItem.ToString());

         // Display
         videoGrabber.GetVideoSizeFromIndex(videoGrabber.VideoSize, out width, out height);
         StartPreview();
      }

      /// <summary>
      /// "None" means record no audio. Any other entry is applied by name.
      /// </summary>
      private void comboBoxAudioDevice_SelectedIndexChanged (object sender, EventArgs e)
      {
         if (comboBoxAudioDevice.SelectedItem.ToString().Equals("None"))
         {
            // Disable audio recording

            videoGrabber.AudioRecording = false;
         }
         else
         {
            videoGrabber.AudioRecording = true;
            videoGrabber.AudioDevice = videoGrabber.AudioDeviceIndex(comboBoxAudioDevice.SelectedItem.ToString());
         }
      }

      /// <summary>
      /// "No Signal" takes priority over the countdown. The countdown number is drawn only while
      /// countDownValue is 0 or more, so -1 leaves the panel plain black. For example, 2000 ms
      /// rounds to "2".
      /// </summary>
      private void panelCountdown_Paint (object sender, PaintEventArgs e)
      {
         if (currentMode == Mode.NoSignal)
         {
            string noSignalText = "No Signal";

            Font f = new Font("Arial", 24f);
            SizeF size = e.Graphics.MeasureString(noSignalText, f);

            // The text rectangle is centered on the panel from the measured string size.
            Point centerPosition = new Point(panelCountdown.Width / 2, panelCountdown.Height / 2);
            Rectangle drawingRect = new Rectangle(new Point((int)(centerPosition.X - size.Width / 2),
                                                  (int)(centerPosition.Y - size.Height / 2)),
                                                  new System.Drawing.Size((int)(size.Width), (int)(size.Height)));
            gdi32.DrawText(e.Graphics, noSignalText, f, Color.White, drawingRect, DrawTextFlags.DT_CENTER | DrawTextFlags.DT_VCENTER);

         }
         else if (countDownValue >= 0)
         {
            string countdownText = ((int)Math.Round(countDownValue / (float)1000)).ToString();

            Font f = new Font("Arial", 96f);
            SizeF size = e.Graphics.MeasureString(countdownText, f);

            Point centerPosition = new Point(panelCountdown.Width / 2, panelCountdown.Height / 2);
            Rectangle drawingRect = new Rectangle(new Point((int)(centerPosition.X - size.Width / 2),
                                                  (int)(centerPosition.Y - size.Height / 2)),
                                                  new System.Drawing.Size((int)(size.Width), (int)(size.Height)));
            gdi32.DrawText(e.Graphics, countdownText, f, Color.White, drawingRect, DrawTextFlags.DT_CENTER | DrawTextFlags.DT_VCENTER);
         }
      }

      private void linkLabelExVideoDeviceSettings_Click (object sender, EventArgs e)
      {
         // Show the video device dialog

         videoGrabber.ShowDialog(TDialog.dlgVideoSourceCrossbar);
      }

      /// <summary>
      /// okButton has DialogResult None, so the dialog stays open unless the copy below succeeds
      /// and sets OK. A failed or cancelled save leaves the take in place for another try.
      /// </summary>
      private void okButton_Click (object sender, EventArgs e)
      {
         // Saving during a recording stops it first, so the file being copied is the completed
         // take.
         if (currentMode == Mode.Recording)
         {
            StopRecording();
         }

         // Save by user

         using (SaveFileDialog saveDlg = new SaveFileDialog())
         {
            // File extension

            if (videoGrabber.RecordingMethod == TRecordingMethod.rmASF_File)
            {
               saveDlg.Filter = "Windows Media Files (*.wmv)|*.wmv;";
               saveDlg.DefaultExt = ".wmv";
            }
            else
            {
               // Default to .avi
               saveDlg.Filter = "AVI Files (*.avi)|*.avi;";
               saveDlg.DefaultExt = ".avi";
            }

            // The rest of the settings

            saveDlg.AddExtension = true;
            saveDlg.CheckPathExists = true;
            saveDlg.OverwritePrompt = true;
            saveDlg.ValidateNames = true;

            // Default Save To Location (should be coming from the entry point assembly executing us. No defaults here)

            string defaultSaveLocation = RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultSaveLocation");

            // A saved folder is used only if it still exists. Otherwise the dialog starts in the
            // projects folder under Documents.
            if (!string.IsNullOrEmpty(defaultSaveLocation))
            {
               if (Directory.Exists(defaultSaveLocation))
               {
                  saveDlg.InitialDirectory = defaultSaveLocation;
               }
               else
               {
                  // Default to personal folder

                  saveDlg.InitialDirectory = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), @"My Zaldaren Projects");

               }
            }
            else
            {
               // Default to personal folder

               saveDlg.InitialDirectory = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), @"My Zaldaren Projects");
            }

            // Generate a file name based on the initial directory

            saveDlg.FileName = GenerateCaptureFileName(saveDlg.InitialDirectory);

            // Ask user where to save?

            if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(saveDlg) == DialogResult.OK)
            {
               string savedFile = saveDlg.FileName;

               try
               {
                  // Save to user

                  File.Copy(videoGrabber.PlayerFileName, savedFile, true /* overwrite */ );

                  // Used to launch the editor

                  recordedVideo = savedFile;

                  // Save the directory

                  RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "DefaultSaveLocation", Path.GetDirectoryName(savedFile));

                  // Cleanup

                  CleanUp();

                  // Set only after the copy and settings write succeed. Show then returns this
                  // path.
                  DialogResult = DialogResult.OK;
               }
               catch
               {
                  // Show the cannot save error

                  MessageBoxEx.ShowError(string.Format(Resources.ERROR_VIDEO_CANNOT_SAVE_CAPTURED, savedFile), MessageBoxButtons.OK);
               }
            }
         }
      }

      private void cancelButton_Click (object sender, EventArgs e)
      {
         // Cleanup

         CleanUp();
      }

      private void linkLabelExMore_Click (object sender, EventArgs e)
      {
         ToggleExpansion();
      }

      /// <summary>
      /// KeyPreview is on, so Space reaches the form before the focused control. Space starts a
      /// recording when ready and stops one in progress. In every other mode it is left to the
      /// control.
      /// </summary>
      private void WebCamDialog_KeyDown (object sender, KeyEventArgs e)
      {
         // Space is record | stop

         if (e.KeyCode == Keys.Space)
         {
            switch (currentMode)
            {
               case Mode.CountdownToRecording:
                  // Ignore
                  break;
               case Mode.ReadyToRecord:
               {
                  // Record
                  threeStateButtonRecord_MouseClick(null, null);
                  e.Handled = true;
               }
                  break;
               case Mode.Recording:
               {
                  // Stop
                  threeStateButtonStop_MouseClick(null, null);
                  e.Handled = true;
               }
                  break;
            }
         }
      }

      /// <summary>
      /// Heights include 19 px beyond the layout size. The 145 px difference between them shows or
      /// hides the 147 px device settings panel at the bottom.
      /// </summary>
      private void ToggleExpansion ()
      {
         if (expanded)
         {
            expanded = false;
            // Contracted
            Height = 466 + 19;
            linkLabelExMore.Text = "More device settings >>";
         }
         else
         {
            // Expanded

            expanded = true;
            Height = 611 + 19;
            linkLabelExMore.Text = "Less device settings <<";
         }
      }

      /// <summary>
      /// Sole place that maps a mode to control states. The parameter hides the field, so this
      /// method never changes currentMode. Waiting only disables the form and shows the wait
      /// cursor, leaving the other controls as the previous mode set them.
      /// </summary>
      private void ToggleUI (Mode currentMode)
      {
         // Update controls based on current mode

         if (currentMode == Mode.ReadyToRecord)
         {
            UseWaitCursor = false;
            Enabled = true;

            // Count down
            panelCountdown.Visible = false;

            // Duration
            labelRecordingTime.DisplayText = "";
            labelRecordingTime.Visible = false;

            // Video
            videoGrabber.Visible = true;

            // Record, Play, Stop
            threeStateButtonRecord.Visible = true;
            threeStateButtonRecord.Enabled = true;
            threeStateButtonPlay.Visible = false;
            threeStateButtonStop.Visible = true;
            threeStateButtonStop.Enabled = false;

            // Flagged for deletion
            buttonExDelete.Visible = true;
            buttonExDelete.Enabled = false;

            // Save...
            okButton.Enabled = false;

            // Device Settings

            comboBoxVideoDevice.Enabled = true;
            comboBoxVideoSize.Enabled = true;
            comboBoxAudioDevice.Enabled = true;
            linkLabelExVideoDeviceSettings.Visible = videoGrabber.IsDialogAvailable(TDialog.dlgVideoSourceCrossbar);
         }
         else if (currentMode == Mode.CountdownToRecording)
         {
            UseWaitCursor = true;
            Enabled = false;

            // Count down
            panelCountdown.Visible = true;

            // Clock
            labelRecordingTime.DisplayText = "";
            labelRecordingTime.Visible = true;

            // Video
            videoGrabber.Visible = false;

            // Record, Stop
            threeStateButtonRecord.Visible = true;
            threeStateButtonRecord.Enabled = false;
            threeStateButtonPlay.Visible = false;
            threeStateButtonStop.Visible = true;
            threeStateButtonStop.Enabled = false;

            // Flagged for deletion
            buttonExDelete.Visible = true;
            buttonExDelete.Enabled = false;

            // Save...
            okButton.Enabled = false;

            // Device Settings

            comboBoxVideoDevice.Enabled = false;
            comboBoxVideoSize.Enabled = false;
            comboBoxAudioDevice.Enabled = false;
         }
         else if (currentMode == Mode.Recording)
         {
            UseWaitCursor = false;
            Enabled = true;

            // Count down
            panelCountdown.Visible = false;

            // Clock
            labelRecordingTime.DisplayText = "";
            labelRecordingTime.Visible = true;

            // Video
            videoGrabber.Visible = true;

            // Record, Stop
            threeStateButtonRecord.Visible = true;
            threeStateButtonRecord.Enabled = false;
            threeStateButtonPlay.Visible = false;
            threeStateButtonStop.Visible = true;
            threeStateButtonStop.Enabled = true;

            // Flagged for deletion
            buttonExDelete.Visible = true;
            buttonExDelete.Enabled = false;

            // Save...
            okButton.Enabled = true;

            // Device Settings

            comboBoxVideoDevice.Enabled = false;
            comboBoxVideoSize.Enabled = false;
            comboBoxAudioDevice.Enabled = false;
         }
         else if (currentMode == Mode.Playback)
         {
            UseWaitCursor = false;
            Enabled = true;

            // Count down
            panelCountdown.Visible = false;

            // Clock
            labelRecordingTime.DisplayText = "";
            labelRecordingTime.Visible = true;

            // Video
            videoGrabber.Visible = true;

            // Record, Play, Stop
            threeStateButtonRecord.Visible = false;
            threeStateButtonPlay.Visible = true;
            threeStateButtonPlay.Enabled = true;
            threeStateButtonStop.Visible = true;
            threeStateButtonStop.Enabled = true;

            // Flagged for deletion
            buttonExDelete.Visible = true;
            buttonExDelete.Enabled = true;

            // Save...
            okButton.Enabled = true;

            // Device Settings

            comboBoxVideoDevice.Enabled = false;
            comboBoxVideoSize.Enabled = false;
            comboBoxAudioDevice.Enabled = false;
         }
         else if (currentMode == Mode.NoSignal)
         {
            UseWaitCursor = false;
            Enabled = true;

            // Count down
            panelCountdown.Visible = true;

            // Clock
            labelRecordingTime.DisplayText = "";
            labelRecordingTime.Visible = false;

            // Video
            videoGrabber.Visible = false;

            // Record, Play, Stop
            threeStateButtonRecord.Visible = true;
            threeStateButtonRecord.Enabled = false;
            threeStateButtonPlay.Visible = false;
            threeStateButtonPlay.Enabled = true;
            threeStateButtonStop.Visible = true;
            threeStateButtonStop.Enabled = false;

            // Flagged for deletion
            buttonExDelete.Visible = true;
            buttonExDelete.Enabled = false;

            // Device Settings

            linkLabelExVideoDeviceSettings.Enabled = false;

            // Save...
            okButton.Enabled = false;

            // No reason to save here

            comboBoxVideoDevice.Enabled = true;
            comboBoxVideoSize.Enabled = true;
            comboBoxAudioDevice.Enabled = true;
         }
         else if (currentMode == Mode.Waiting)
         {
            UseWaitCursor = true;
            Enabled = false;
         }
      }

      /// <summary>
      /// Fires once, only if the guarded event never arrived within WaitTimeoutMilliseconds. A
      /// stalled preview becomes "No Signal", a stalled recording start is reported as a capture
      /// failure, and a stalled player open closes the dialog with Cancel.
      /// </summary>
      private void waitTimer_Tick (object sender, EventArgs e)
      {
         waitTimer.Stop();
         switch (waitMode)
         {
            case Mode.ReadyToRecord:
               currentMode = Mode.NoSignal;
               ToggleUI(currentMode);
               break;
            case Mode.CountdownToRecording:
               MessageBoxEx.ShowError(Resources.ERROR_VIDEO_CAPTURE_FAILED, MessageBoxButtons.OK);
               currentMode = Mode.NoSignal;
               ToggleUI(currentMode);
               break;
            case Mode.Playback:
               MessageBoxEx.ShowError(Resources.ERROR_VIDEO_CANNOT_OPEN_CAPTURED, MessageBoxButtons.OK);
               DialogResult = DialogResult.Cancel;
               break;
            case Mode.Recording:
               break;
         }
      }

      protected override void Dispose (bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent ()
      {
         this.components = new System.ComponentModel.Container();
         this.videoGrabber = new VidGrab.VideoGrabber();
         this.buttonExDelete = new Zaldaren.Windows.Forms.ButtonEx();
         this.panelCountdown = new System.Windows.Forms.Panel();
         this.linkLabelExMore = new Zaldaren.Windows.Forms.LinkLabelEx();
         this.panelDeviceSettings = new System.Windows.Forms.Panel();
         this.linkLabelExVideoDeviceSettings = new Zaldaren.Windows.Forms.LinkLabelEx();
         this.labelAudioDevice = new System.Windows.Forms.Label();
         this.labelVideoSize = new System.Windows.Forms.Label();
         this.comboBoxAudioDevice = new System.Windows.Forms.ComboBox();
         this.comboBoxVideoSize = new System.Windows.Forms.ComboBox();
         this.comboBoxVideoDevice = new System.Windows.Forms.ComboBox();
         this.labelVideo = new System.Windows.Forms.Label();
         this.labelVideoDevice = new System.Windows.Forms.Label();
         this.labelRecordingTime = new DoubleBufferedLabel();
         this.threeStateButtonPlay = new ThreeStateButton();
         this.threeStateButtonStop = new ThreeStateButton();
         this.threeStateButtonRecord = new ThreeStateButton();
         this.bottomPanel.SuspendLayout();
         this.panelDeviceSettings.SuspendLayout();
         this.SuspendLayout();
         // 
         // bottomPanel
         // 
         this.bottomPanel.Location = new System.Drawing.Point(0, 558);
         this.bottomPanel.Size = new System.Drawing.Size(335, 40);
         // 
         // cancelButton
         // 
         this.cancelButton.Location = new System.Drawing.Point(248, 9);
         this.cancelButton.TabIndex = 11;
         this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
         // 
         // okButton
         // 
         this.okButton.DialogResult = System.Windows.Forms.DialogResult.None;
         this.okButton.Location = new System.Drawing.Point(167, 9);
         this.okButton.TabIndex = 10;
         this.okButton.Text = "Save...";
         this.okButton.Click += new System.EventHandler(this.okButton_Click);
         // 
         // informationPanel
         // 
         this.informationPanel.Content = "Record video using a webcam";
         this.informationPanel.Size = new System.Drawing.Size(335, 61);
         this.informationPanel.Title = "Record Webcam";
         // 
         // learnMoreLabel
         // 
         this.learnMoreLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.learnMoreLabel.Size = new System.Drawing.Size(153, 23);
         this.learnMoreLabel.TabIndex = 9;
         this.learnMoreLabel.Visible = true;
         // 
         // videoGrabber
         // 
         this.videoGrabber.AdjustPixelAspectRatio = true;
         this.videoGrabber.AnalogVideoStandard = 0;
         this.videoGrabber.ApplicationPriority = ((VidGrab.TApplicationPriority)(0));
         this.videoGrabber.ASFAudioBitRate = -1;
         this.videoGrabber.ASFAudioChannels = -1;
         this.videoGrabber.ASFDeinterlaceMode = ((VidGrab.TASFDeinterlaceMode)(0));
         this.videoGrabber.ASFFixedFrameRate = false;
         this.videoGrabber.ASFMediaServerPublishingPoint = "";
         this.videoGrabber.ASFMediaServerRemovePublishingPointAfterDisconnect = false;
         this.videoGrabber.ASFMediaServerTemplatePublishingPoint = "";
         this.videoGrabber.ASFNetworkMaxUsers = 5;
         this.videoGrabber.ASFNetworkPort = 0;
         this.videoGrabber.ASFProfile = -1;
         this.videoGrabber.ASFProfileFromCustomFile = "";
         this.videoGrabber.ASFProfileVersion = ((VidGrab.TASFProfileVersion)(0));
         this.videoGrabber.ASFVideoBitRate = -1;
         this.videoGrabber.ASFVideoHeight = -1;
         this.videoGrabber.ASFVideoMaxKeyFrameSpacing = -1;
         this.videoGrabber.ASFVideoQuality = -1;
         this.videoGrabber.ASFVideoWidth = -1;
         this.videoGrabber.AssociateAudioAndVideoDevices = false;
         this.videoGrabber.AudioBalance = 0;
         this.videoGrabber.AudioCompressor = 0;
         this.videoGrabber.AudioDevice = -1;
         this.videoGrabber.AudioDeviceRendering = false;
         this.videoGrabber.AudioFormat = ((VidGrab.TAudioFormat)(0));
         this.videoGrabber.AudioInput = 0;
         this.videoGrabber.AudioInputBalance = 0;
         this.videoGrabber.AudioInputLevel = 50000;
         this.videoGrabber.AudioInputMono = false;
         this.videoGrabber.AudioPeakEvent = false;
         this.videoGrabber.AudioRecording = false;
         this.videoGrabber.AudioRenderer = -1;
         this.videoGrabber.AudioSource = ((VidGrab.TAudioSource)(0));
         this.videoGrabber.AudioSyncAdjustment = 0;
         this.videoGrabber.AudioSyncAdjustmentEnabled = false;
         this.videoGrabber.AudioVolume = 65535;
         this.videoGrabber.AutoConnectRelatedPins = true;
         this.videoGrabber.AutoFileName = ((VidGrab.TAutoFileName)(0));
         this.videoGrabber.AutoFileNameMinDigits = 6;
         this.videoGrabber.AutoFilePrefix = "vg";
         this.videoGrabber.AutoRefreshPreview = false;
         this.videoGrabber.AutoStartPlayer = true;
         this.videoGrabber.AVIDurationUpdated = true;
         this.videoGrabber.AVIFormatOpenDML = true;
         this.videoGrabber.AVIFormatOpenDMLCompatibilityIndex = true;
         this.videoGrabber.BackColor = System.Drawing.Color.DarkGray;
         this.videoGrabber.BackgroundColor = 0;
         this.videoGrabber.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.videoGrabber.BufferCount = -1;
         this.videoGrabber.BurstCount = 3;
         this.videoGrabber.BurstInterval = 0;
         this.videoGrabber.BurstMode = false;
         this.videoGrabber.BurstType = ((VidGrab.TFrameCaptureDest)(0));
         this.videoGrabber.BusyCursor = ((VidGrab.TCursors)(11));
         this.videoGrabber.CameraControlSettings = true;
         this.videoGrabber.CaptureFileExt = "";
         this.videoGrabber.ColorKey = 1048592;
         this.videoGrabber.ColorKeyEnabled = false;
         this.videoGrabber.CompressionMode = ((VidGrab.TCompressionMode)(0));
         this.videoGrabber.CompressionType = ((VidGrab.TCompressionType)(0));
         this.videoGrabber.Cropping_Enabled = false;
         this.videoGrabber.Cropping_Height = 120;
         this.videoGrabber.Cropping_Outbounds = false;
         this.videoGrabber.Cropping_Width = 160;
         this.videoGrabber.Cropping_X = 0;
         this.videoGrabber.Cropping_Y = 0;
         this.videoGrabber.Cropping_Zoom = 1D;
         this.videoGrabber.Display_Active = true;
         this.videoGrabber.Display_AspectRatio = ((VidGrab.TAspectRatio)(2));
         this.videoGrabber.Display_AutoSize = false;
         this.videoGrabber.Display_Embedded = true;
         this.videoGrabber.Display_FullScreen = false;
         this.videoGrabber.Display_Height = 240;
         this.videoGrabber.Display_Left = 10;
         this.videoGrabber.Display_Monitor = 0;
         this.videoGrabber.Display_MouseMovesWindow = true;
         this.videoGrabber.Display_PanScanRatio = 50;
         this.videoGrabber.Display_StayOnTop = false;
         this.videoGrabber.Display_Top = 10;
         this.videoGrabber.Display_VideoPortEnabled = true;
         this.videoGrabber.Display_Visible = true;
         this.videoGrabber.Display_Width = 320;
         this.videoGrabber.DroppedFramesPollingInterval = -1;
         this.videoGrabber.DualDisplay_Active = false;
         this.videoGrabber.DualDisplay_AspectRatio = ((VidGrab.TAspectRatio)(2));
         this.videoGrabber.DualDisplay_AutoSize = false;
         this.videoGrabber.DualDisplay_Embedded = false;
         this.videoGrabber.DualDisplay_FullScreen = false;
         this.videoGrabber.DualDisplay_Height = 240;
         this.videoGrabber.DualDisplay_Left = 400;
         this.videoGrabber.DualDisplay_Monitor = 0;
         this.videoGrabber.DualDisplay_MouseMovesWindow = true;
         this.videoGrabber.DualDisplay_PanScanRatio = 50;
         this.videoGrabber.DualDisplay_StayOnTop = false;
         this.videoGrabber.DualDisplay_Top = 20;
         this.videoGrabber.DualDisplay_VideoPortEnabled = false;
         this.videoGrabber.DualDisplay_Visible = true;
         this.videoGrabber.DualDisplay_Width = 320;
         this.videoGrabber.DVDateTimeEnabled = true;
         this.videoGrabber.DVDiscontinuityMinimumInterval = 3;
         this.videoGrabber.DVEncoder_VideoFormat = ((VidGrab.TDVVideoFormat)(1));
         this.videoGrabber.DVEncoder_VideoResolution = ((VidGrab.TDVSize)(0));
         this.videoGrabber.DVEncoder_VideoStandard = ((VidGrab.TDVVideoStandard)(0));
         this.videoGrabber.DVRecordingInNativeFormatSeparatesStreams = false;
         this.videoGrabber.DVReduceFrameRate = false;
         this.videoGrabber.DVRgb219 = false;
         this.videoGrabber.DVTimeCodeEnabled = true;
         this.videoGrabber.EventNotificationSynchrone = true;
         this.videoGrabber.FixFlickerOrBlackCapture = false;
         this.videoGrabber.FrameCaptureHeight = -1;
         this.videoGrabber.FrameCaptureWidth = -1;
         this.videoGrabber.FrameCaptureWithoutOverlay = false;
         this.videoGrabber.FrameCaptureZoomSize = 100;
         this.videoGrabber.FrameGrabber = ((VidGrab.TFrameGrabber)(0));
         this.videoGrabber.FrameGrabberRGBFormat = ((VidGrab.TFrameGrabberRGBFormat)(0));
         this.videoGrabber.FrameRate = 0D;
         this.videoGrabber.HoldRecording = false;
         this.videoGrabber.ImageOverlay_AlphaBlend = false;
         this.videoGrabber.ImageOverlay_AlphaBlendValue = 180;
         this.videoGrabber.ImageOverlay_ChromaKey = false;
         this.videoGrabber.ImageOverlay_ChromaKeyLeewayPercent = 25;
         this.videoGrabber.ImageOverlay_ChromaKeyRGBColor = 0;
         this.videoGrabber.ImageOverlay_Height = -1;
         this.videoGrabber.ImageOverlay_LeftLocation = 10;
         this.videoGrabber.ImageOverlay_StretchToVideoSize = false;
         this.videoGrabber.ImageOverlay_TopLocation = 10;
         this.videoGrabber.ImageOverlay_Transparent = false;
         this.videoGrabber.ImageOverlay_TransparentColorValue = 0;
         this.videoGrabber.ImageOverlay_UseTransparentColor = false;
         this.videoGrabber.ImageOverlay_Width = -1;
         this.videoGrabber.ImageOverlayEnabled = false;
         this.videoGrabber.ImageOverlaySelector = 0;
         this.videoGrabber.IPCameraURL = "";
         this.videoGrabber.JPEGPerformance = ((VidGrab.TJPEGPerformance)(0));
         this.videoGrabber.JPEGProgressiveDisplay = false;
         this.videoGrabber.JPEGQuality = 100;
         this.videoGrabber.LicenseString = "N/A";
         this.videoGrabber.Location = new System.Drawing.Point(8, 68);
         this.videoGrabber.LogoDisplayed = false;
         this.videoGrabber.LogoLayout = ((VidGrab.TLogoLayout)(1));
         this.videoGrabber.MixAudioSamples_CurrentSourceLevel = 100;
         this.videoGrabber.MixAudioSamples_ExternalSourceLevel = 100;
         this.videoGrabber.Mixer_MosaicColumns = 1;
         this.videoGrabber.Mixer_MosaicLines = 1;
         this.videoGrabber.MotionDetector_CompareBlue = true;
         this.videoGrabber.MotionDetector_CompareGreen = true;
         this.videoGrabber.MotionDetector_CompareRed = true;
         this.videoGrabber.MotionDetector_Enabled = false;
         this.videoGrabber.MotionDetector_GreyScale = false;
         this.videoGrabber.MotionDetector_Grid = "5555555555 5555555555 5555555555 5555555555 5555555555 5555555555 5555555555 5555555555 5555555555 5555555555 ";
         this.videoGrabber.MotionDetector_MaxDetectionsPerSecond = 0D;
         this.videoGrabber.MotionDetector_ReduceCPULoad = 1;
         this.videoGrabber.MotionDetector_ReduceVideoNoise = false;
         this.videoGrabber.MotionDetector_Triggered = false;
         this.videoGrabber.MpegStreamType = ((VidGrab.TMpegStreamType)(0));
         this.videoGrabber.MultiplexedInputEmulation = true;
         this.videoGrabber.MultiplexedRole = ((VidGrab.TMultiplexedRole)(0));
         this.videoGrabber.MultiplexedStabilizationDelay = 4;
         this.videoGrabber.MultiplexedSwitchDelay = 0;
         this.videoGrabber.MuteAudioRendering = false;
         this.videoGrabber.Name = "videoGrabber";
         this.videoGrabber.NetworkStreaming = ((VidGrab.TNetworkStreaming)(0));
         this.videoGrabber.NetworkStreamingType = ((VidGrab.TNetworkStreamingType)(0));
         this.videoGrabber.NormalCursor = ((VidGrab.TCursors)(0));
         this.videoGrabber.NotificationMethod = ((VidGrab.TNotificationMethod)(1));
         this.videoGrabber.NotificationPriority = ((VidGrab.TThreadPriority)(3));
         this.videoGrabber.NotificationSleepTime = -1;
         this.videoGrabber.OverlayAfterTransform = false;
         this.videoGrabber.ParentWindow = 1182390;
         this.videoGrabber.PlayerAudioRendering = true;
         this.videoGrabber.PlayerDuration = ((long)(1));
         this.videoGrabber.PlayerDVSize = ((VidGrab.TDVSize)(0));
         this.videoGrabber.PlayerFastSeekSpeedRatio = 4;
         this.videoGrabber.PlayerFileName = "";
         this.videoGrabber.PlayerForcedCodec = "";
         this.videoGrabber.PlayerFramePosition = ((long)(0));
         this.videoGrabber.PlayerRefreshPausedDisplay = false;
         this.videoGrabber.PlayerRefreshPausedDisplayFrameRate = 0D;
         this.videoGrabber.PlayerSpeedRatio = 1D;
         this.videoGrabber.PlayerTimePosition = ((long)(0));
         this.videoGrabber.PlaylistIndex = 0;
         this.videoGrabber.PreallocCapFileCopiedAfterRecording = true;
         this.videoGrabber.PreallocCapFileEnabled = false;
         this.videoGrabber.PreallocCapFileName = "";
         this.videoGrabber.PreallocCapFileSizeInMB = 100;
         this.videoGrabber.PreviewZoomSize = 100;
         this.videoGrabber.RawAudioSampleCapture = false;
         this.videoGrabber.RawCaptureAsyncEvent = true;
         this.videoGrabber.RawSampleCaptureLocation = ((VidGrab.TRawSampleCaptureLocation)(0));
         this.videoGrabber.RawVideoSampleCapture = false;
         this.videoGrabber.RecordingBacktimedFramesCount = 0;
         this.videoGrabber.RecordingCanPause = false;
         this.videoGrabber.RecordingFileName = "";
         this.videoGrabber.RecordingInNativeFormat = true;
         this.videoGrabber.RecordingMethod = VidGrab.TRecordingMethod.rmFile;
         this.videoGrabber.RecordingOnMotion_Enabled = false;
         this.videoGrabber.RecordingOnMotion_MotionThreshold = 0D;
         this.videoGrabber.RecordingOnMotion_NoMotionPauseDelayMs = 5000;
         this.videoGrabber.RecordingPauseCreatesNewFile = false;
         this.videoGrabber.RecordingSize = ((VidGrab.TRecordingSize)(0));
         this.videoGrabber.RecordingTimer = ((VidGrab.TRecordingTimer)(0));
         this.videoGrabber.RecordingTimerInterval = 0;
         this.videoGrabber.Reencoding_IncludeAudioStream = true;
         this.videoGrabber.Reencoding_IncludeVideoStream = true;
         this.videoGrabber.Reencoding_Method = VidGrab.TRecordingMethod.rmFile;
         this.videoGrabber.Reencoding_NewVideoClip = "";
         this.videoGrabber.Reencoding_SourceVideoClip = "";
         this.videoGrabber.Reencoding_StartFrame = ((long)(-1));
         this.videoGrabber.Reencoding_StartTime = ((long)(-1));
         this.videoGrabber.Reencoding_StopFrame = ((long)(-1));
         this.videoGrabber.Reencoding_StopTime = ((long)(-1));
         this.videoGrabber.Reencoding_UseAudioCompressor = false;
         this.videoGrabber.Reencoding_UseFrameGrabber = true;
         this.videoGrabber.Reencoding_UseVideoCompressor = false;
         this.videoGrabber.Reencoding_WMVOutput = true;
         this.videoGrabber.ScreenRecordingMonitor = 0;
         this.videoGrabber.ScreenRecordingThroughClipboard = false;
         this.videoGrabber.ScreenRecordingWithCursor = true;
         this.videoGrabber.SendToDV_DeviceIndex = -1;
         this.videoGrabber.Size = new System.Drawing.Size(320, 240);
         this.videoGrabber.SpeakerBalance = 0;
         this.videoGrabber.SpeakerControl = false;
         this.videoGrabber.SpeakerVolume = 32768;
         this.videoGrabber.StoragePath = "";
         this.videoGrabber.StoreDeviceSettingsInRegistry = true;
         this.videoGrabber.SyncCommands = true;
         this.videoGrabber.Synchronized = false;
         this.videoGrabber.SyncPreview = ((VidGrab.TSyncPreview)(0));
         this.videoGrabber.TabIndex = 2;
         this.videoGrabber.TabStop = false;
         this.videoGrabber.TextOverlay_Align = ((VidGrab.TTextOverlayAlign)(0));
         this.videoGrabber.TextOverlay_BkColor = 16777215;
         this.videoGrabber.TextOverlay_Enabled = false;
         this.videoGrabber.TextOverlay_Font = 604642995;
         this.videoGrabber.TextOverlay_FontColor = 16776960;
         this.videoGrabber.TextOverlay_Left = 0;
         this.videoGrabber.TextOverlay_Right = 320;
         this.videoGrabber.TextOverlay_Selector = 0;
         this.videoGrabber.TextOverlay_Shadow = true;
         this.videoGrabber.TextOverlay_ShadowColor = 0;
         this.videoGrabber.TextOverlay_ShadowDirection = ((VidGrab.TCardinalDirection)(7));
         this.videoGrabber.TextOverlay_String = "Example of static text (TextOverlay_Selector=0). Set TextOverlay_Selector=1 to see a demo with variables.";
         this.videoGrabber.TextOverlay_Top = 0;
         this.videoGrabber.TextOverlay_Transparent = true;
         this.videoGrabber.TranslateMouseCoordinates = true;
         this.videoGrabber.TunerFrequency = -1;
         this.videoGrabber.TunerMode = ((VidGrab.TTunerMode)(0));
         this.videoGrabber.TVChannel = 0;
         this.videoGrabber.TVCountryCode = 0;
         this.videoGrabber.TVTunerInputType = ((VidGrab.TTunerInputType)(0));
         this.videoGrabber.TVUseFrequencyOverrides = false;
         this.videoGrabber.UseClock = true;
         this.videoGrabber.VCRHorizontalLocking = false;
         this.videoGrabber.Version = "v7.5 build 7.5.212.62 - July 7, 2008 (75.212) - Copyright ©2002-2008 Datastead";
         this.videoGrabber.VideoCompression_DataRate = -1;
         this.videoGrabber.VideoCompression_KeyFrameRate = 15;
         this.videoGrabber.VideoCompression_PFramesPerKeyFrame = 0;
         this.videoGrabber.VideoCompression_Quality = 1D;
         this.videoGrabber.VideoCompression_WindowSize = -1;
         this.videoGrabber.VideoCompressor = 0;
         this.videoGrabber.VideoControlSettings = true;
         this.videoGrabber.VideoCursor = ((VidGrab.TCursors)(0));
         this.videoGrabber.VideoDevice = -1;
         this.videoGrabber.VideoFromImages_BitmapsSortedBy = ((VidGrab.TFileSort)(0));
         this.videoGrabber.VideoFromImages_RepeatIndefinitely = false;
         this.videoGrabber.VideoFromImages_SourceDirectory = "";
         this.videoGrabber.VideoFromImages_TemporaryFile = "SetOfBitmaps01.dat";
         this.videoGrabber.VideoInput = 0;
         this.videoGrabber.VideoProcessing_Brightness = 0;
         this.videoGrabber.VideoProcessing_Contrast = 0;
         this.videoGrabber.VideoProcessing_Deinterlacing = ((VidGrab.TVideoDeinterlacing)(0));
         this.videoGrabber.VideoProcessing_FlipHorizontal = false;
         this.videoGrabber.VideoProcessing_FlipVertical = false;
         this.videoGrabber.VideoProcessing_GrayScale = false;
         this.videoGrabber.VideoProcessing_Hue = 0;
         this.videoGrabber.VideoProcessing_InvertColors = false;
         this.videoGrabber.VideoProcessing_Pixellization = 1;
         this.videoGrabber.VideoProcessing_Rotation = ((VidGrab.TVideoRotation)(0));
         this.videoGrabber.VideoProcessing_RotationCustomAngle = 45.5D;
         this.videoGrabber.VideoProcessing_Saturation = 0;
         this.videoGrabber.VideoQualitySettings = true;
         this.videoGrabber.VideoRenderer = ((VidGrab.TVideoRenderer)(0));
         this.videoGrabber.VideoRendererExternal = ((VidGrab.TVideoRendererExternal)(0));
         this.videoGrabber.VideoSize = 0;
         this.videoGrabber.VideoSource = ((VidGrab.TVideoSource)(0));
         this.videoGrabber.VideoSource_FileOrURL = "";
         this.videoGrabber.VideoSource_FileOrURL_StartTime = ((long)(-1));
         this.videoGrabber.VideoSource_FileOrURL_StopTime = ((long)(-1));
         this.videoGrabber.VideoSubtype = 0;
         this.videoGrabber.VideoVisibleWhenStopped = false;
         this.videoGrabber.VuMeter = ((VidGrab.TVuMeter)(0));
         this.videoGrabber.ZoomCoeff = 1000;
         this.videoGrabber.ZoomXCenter = 0;
         this.videoGrabber.ZoomYCenter = 0;
         // 
         // buttonExDelete
         // 
         this.buttonExDelete.AllowAllDown = false;
         this.buttonExDelete.AllowDown = true;
         this.buttonExDelete.BackColor = System.Drawing.Color.Transparent;
         this.buttonExDelete.Cursor = System.Windows.Forms.Cursors.Hand;
         this.buttonExDelete.Down = false;
         this.buttonExDelete.DownColor = System.Drawing.Color.Transparent;
         this.buttonExDelete.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
         this.buttonExDelete.Image = Resources.Audio_Delete_16X16;
         this.buttonExDelete.Location = new System.Drawing.Point(305, 325);
         this.buttonExDelete.Name = "buttonExDelete";
         this.buttonExDelete.ShowFocusRect = true;
         this.buttonExDelete.Size = new System.Drawing.Size(23, 23);
         this.buttonExDelete.TabIndex = 3;
         this.buttonExDelete.TabStop = true;
         this.buttonExDelete.Tooltip = "";
         this.buttonExDelete.Click += new System.EventHandler(this.buttonExDelete_Click);
         // 
         // panelCountdown
         // 
         this.panelCountdown.BackColor = System.Drawing.Color.Black;
         this.panelCountdown.Location = new System.Drawing.Point(208, 363);
         this.panelCountdown.Name = "panelCountdown";
         this.panelCountdown.Size = new System.Drawing.Size(34, 23);
         this.panelCountdown.TabIndex = 16;
         this.panelCountdown.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCountdown_Paint);
         // 
         // linkLabelExMore
         // 
         this.linkLabelExMore.AutoSize = true;
         this.linkLabelExMore.BackColor = System.Drawing.Color.Transparent;
         this.linkLabelExMore.Command = null;
         this.linkLabelExMore.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.linkLabelExMore.Image = null;
         this.linkLabelExMore.LeftMargin = 0;
         this.linkLabelExMore.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
         this.linkLabelExMore.Location = new System.Drawing.Point(8, 375);
         this.linkLabelExMore.Name = "linkLabelExMore";
         this.linkLabelExMore.Size = new System.Drawing.Size(131, 24);
         this.linkLabelExMore.TabIndex = 4;
         this.linkLabelExMore.TabStop = true;
         this.linkLabelExMore.Text = "Less device settings <<";
         this.linkLabelExMore.Click += new System.EventHandler(this.linkLabelExMore_Click);
         // 
         // panelDeviceSettings
         // 
         this.panelDeviceSettings.BackColor = System.Drawing.Color.Transparent;
         this.panelDeviceSettings.Controls.Add(this.linkLabelExVideoDeviceSettings);
         this.panelDeviceSettings.Controls.Add(this.labelAudioDevice);
         this.panelDeviceSettings.Controls.Add(this.labelVideoSize);
         this.panelDeviceSettings.Controls.Add(this.comboBoxAudioDevice);
         this.panelDeviceSettings.Controls.Add(this.comboBoxVideoSize);
         this.panelDeviceSettings.Controls.Add(this.comboBoxVideoDevice);
         this.panelDeviceSettings.Controls.Add(this.labelVideo);
         this.panelDeviceSettings.Controls.Add(this.labelVideoDevice);
         this.panelDeviceSettings.Location = new System.Drawing.Point(0, 405);
         this.panelDeviceSettings.Name = "panelDeviceSettings";
         this.panelDeviceSettings.Size = new System.Drawing.Size(335, 147);
         this.panelDeviceSettings.TabIndex = 18;
         // 
         // linkLabelExVideoDeviceSettings
         // 
         this.linkLabelExVideoDeviceSettings.AutoSize = true;
         this.linkLabelExVideoDeviceSettings.BackColor = System.Drawing.Color.Transparent;
         this.linkLabelExVideoDeviceSettings.Command = null;
         this.linkLabelExVideoDeviceSettings.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.linkLabelExVideoDeviceSettings.Image = null;
         this.linkLabelExVideoDeviceSettings.LeftMargin = 0;
         this.linkLabelExVideoDeviceSettings.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
         this.linkLabelExVideoDeviceSettings.Location = new System.Drawing.Point(254, 60);
         this.linkLabelExVideoDeviceSettings.Name = "linkLabelExVideoDeviceSettings";
         this.linkLabelExVideoDeviceSettings.Size = new System.Drawing.Size(73, 24);
         this.linkLabelExVideoDeviceSettings.TabIndex = 16;
         this.linkLabelExVideoDeviceSettings.TabStop = true;
         this.linkLabelExVideoDeviceSettings.Text = "Advanced...";
         this.linkLabelExVideoDeviceSettings.Click += new System.EventHandler(this.linkLabelExVideoDeviceSettings_Click);
         // 
         // labelAudioDevice
         // 
         this.labelAudioDevice.AutoSize = true;
         this.labelAudioDevice.BackColor = System.Drawing.Color.Transparent;
         this.labelAudioDevice.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.labelAudioDevice.Location = new System.Drawing.Point(5, 125);
         this.labelAudioDevice.Name = "labelAudioDevice";
         this.labelAudioDevice.Size = new System.Drawing.Size(73, 13);
         this.labelAudioDevice.TabIndex = 21;
         this.labelAudioDevice.Text = "Audio Device:";
         // 
         // labelVideoSize
         // 
         this.labelVideoSize.AutoSize = true;
         this.labelVideoSize.BackColor = System.Drawing.Color.Transparent;
         this.labelVideoSize.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.labelVideoSize.Location = new System.Drawing.Point(5, 93);
         this.labelVideoSize.Name = "labelVideoSize";
         this.labelVideoSize.Size = new System.Drawing.Size(59, 13);
         this.labelVideoSize.TabIndex = 20;
         this.labelVideoSize.Text = "Video Size:";
         // 
         // comboBoxAudioDevice
         // 
         this.comboBoxAudioDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBoxAudioDevice.FormattingEnabled = true;
         this.comboBoxAudioDevice.Location = new System.Drawing.Point(85, 122);
         this.comboBoxAudioDevice.Name = "comboBoxAudioDevice";
         this.comboBoxAudioDevice.Size = new System.Drawing.Size(238, 21);
         this.comboBoxAudioDevice.TabIndex = 18;
         this.comboBoxAudioDevice.SelectedIndexChanged += new System.EventHandler(this.comboBoxAudioDevice_SelectedIndexChanged);
         // 
         // comboBoxVideoSize
         // 
         this.comboBoxVideoSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBoxVideoSize.FormattingEnabled = true;
         this.comboBoxVideoSize.Location = new System.Drawing.Point(85, 90);
         this.comboBoxVideoSize.Name = "comboBoxVideoSize";
         this.comboBoxVideoSize.Size = new System.Drawing.Size(238, 21);
         this.comboBoxVideoSize.TabIndex = 17;
         this.comboBoxVideoSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxVideoSize_SelectedIndexChanged);
         // 
         // comboBoxVideoDevice
         // 
         this.comboBoxVideoDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBoxVideoDevice.FormattingEnabled = true;
         this.comboBoxVideoDevice.Location = new System.Drawing.Point(85, 33);
         this.comboBoxVideoDevice.Name = "comboBoxVideoDevice";
         this.comboBoxVideoDevice.Size = new System.Drawing.Size(238, 21);
         this.comboBoxVideoDevice.TabIndex = 15;
         this.comboBoxVideoDevice.SelectedIndexChanged += new System.EventHandler(this.comboBoxVideoDevice_SelectedIndexChanged);
         // 
         // labelVideo
         // 
         this.labelVideo.AutoSize = true;
         this.labelVideo.BackColor = System.Drawing.Color.Transparent;
         this.labelVideo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.labelVideo.Location = new System.Drawing.Point(5, 10);
         this.labelVideo.Name = "labelVideo";
         this.labelVideo.Size = new System.Drawing.Size(81, 13);
         this.labelVideo.TabIndex = 22;
         this.labelVideo.Text = "Device Settings";
         // 
         // labelVideoDevice
         // 
         this.labelVideoDevice.AutoSize = true;
         this.labelVideoDevice.BackColor = System.Drawing.Color.Transparent;
         this.labelVideoDevice.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.labelVideoDevice.Location = new System.Drawing.Point(5, 36);
         this.labelVideoDevice.Name = "labelVideoDevice";
         this.labelVideoDevice.Size = new System.Drawing.Size(72, 13);
         this.labelVideoDevice.TabIndex = 19;
         this.labelVideoDevice.Text = "Video Device:";
         // 
         // labelRecordingTime
         // 
         this.labelRecordingTime.BackColor = System.Drawing.Color.Transparent;
         this.labelRecordingTime.DisplayText = "";
         this.labelRecordingTime.Location = new System.Drawing.Point(137, 330);
         this.labelRecordingTime.MaximumSize = new System.Drawing.Size(162, 13);
         this.labelRecordingTime.MinimumSize = new System.Drawing.Size(162, 13);
         this.labelRecordingTime.Name = "labelRecordingTime";
         this.labelRecordingTime.Size = new System.Drawing.Size(162, 13);
         this.labelRecordingTime.TabIndex = 17;
         // 
         // threeStateButtonPlay
         // 
         this.threeStateButtonPlay.Action = ThreeStateButtonAction.None;
         this.threeStateButtonPlay.BackColor = System.Drawing.Color.Transparent;
         this.threeStateButtonPlay.Cursor = System.Windows.Forms.Cursors.Hand;
         this.threeStateButtonPlay.Down = false;
         this.threeStateButtonPlay.Image = Resources.Play3State;
         this.threeStateButtonPlay.Image2 = null;
         this.threeStateButtonPlay.Location = new System.Drawing.Point(158, 363);
         this.threeStateButtonPlay.Name = "threeStateButtonPlay";
         this.threeStateButtonPlay.Size = new System.Drawing.Size(44, 44);
         this.threeStateButtonPlay.StateCount = 3;
         this.threeStateButtonPlay.TabIndex = 1;
         this.threeStateButtonPlay.TabStop = true;
         this.threeStateButtonPlay.UseImage2 = false;
         this.threeStateButtonPlay.Video = null;
         this.threeStateButtonPlay.MouseClick += new System.Windows.Forms.MouseEventHandler(this.threeStateButtonPlay_MouseClick);
         // 
         // threeStateButtonStop
         // 
         this.threeStateButtonStop.Action = ThreeStateButtonAction.None;
         this.threeStateButtonStop.BackColor = System.Drawing.Color.Transparent;
         this.threeStateButtonStop.Cursor = System.Windows.Forms.Cursors.Hand;
         this.threeStateButtonStop.Down = false;
         this.threeStateButtonStop.Image = Resources.Stop3State;
         this.threeStateButtonStop.Image2 = null;
         this.threeStateButtonStop.Location = new System.Drawing.Point(58, 315);
         this.threeStateButtonStop.Name = "threeStateButtonStop";
         this.threeStateButtonStop.Size = new System.Drawing.Size(44, 44);
         this.threeStateButtonStop.StateCount = 3;
         this.threeStateButtonStop.TabIndex = 2;
         this.threeStateButtonStop.TabStop = true;
         this.threeStateButtonStop.UseImage2 = false;
         this.threeStateButtonStop.Video = null;
         this.threeStateButtonStop.MouseClick += new System.Windows.Forms.MouseEventHandler(this.threeStateButtonStop_MouseClick);
         // 
         // threeStateButtonRecord
         // 
         this.threeStateButtonRecord.Action = ThreeStateButtonAction.None;
         this.threeStateButtonRecord.BackColor = System.Drawing.Color.Transparent;
         this.threeStateButtonRecord.Cursor = System.Windows.Forms.Cursors.Hand;
         this.threeStateButtonRecord.Down = false;
         this.threeStateButtonRecord.Image = Resources.Record3State;
         this.threeStateButtonRecord.Image2 = null;
         this.threeStateButtonRecord.Location = new System.Drawing.Point(8, 315);
         this.threeStateButtonRecord.Name = "threeStateButtonRecord";
         this.threeStateButtonRecord.Size = new System.Drawing.Size(44, 44);
         this.threeStateButtonRecord.StateCount = 3;
         this.threeStateButtonRecord.TabIndex = 0;
         this.threeStateButtonRecord.TabStop = true;
         this.threeStateButtonRecord.UseImage2 = false;
         this.threeStateButtonRecord.Video = null;
         this.threeStateButtonRecord.MouseClick += new System.Windows.Forms.MouseEventHandler(this.threeStateButtonRecord_MouseClick);
         // 
         // WebCamDialog
         // 
         this.AcceptButton = null;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(335, 598);
         this.Controls.Add(this.labelRecordingTime);
         this.Controls.Add(this.linkLabelExMore);
         this.Controls.Add(this.buttonExDelete);
         this.Controls.Add(this.threeStateButtonPlay);
         this.Controls.Add(this.threeStateButtonStop);
         this.Controls.Add(this.threeStateButtonRecord);
         this.Controls.Add(this.panelCountdown);
         this.Controls.Add(this.videoGrabber);
         this.Controls.Add(this.panelDeviceSettings);
         this.KeyPreview = true;
         this.Name = "WebCamDialog";
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.Text = "Record Webcam";
         this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WebCamDialog_KeyDown);
         // SetChildIndex(…, 0) brings each control to the front in turn, so later calls end up on
         // top. panelCountdown is placed above videoGrabber so it can cover the video, and
         // bottomPanel ends up topmost.
         this.Controls.SetChildIndex(this.panelDeviceSettings, 0);
         this.Controls.SetChildIndex(this.videoGrabber, 0);
         this.Controls.SetChildIndex(this.informationPanel, 0);
         this.Controls.SetChildIndex(this.panelCountdown, 0);
         this.Controls.SetChildIndex(this.threeStateButtonRecord, 0);
         this.Controls.SetChildIndex(this.threeStateButtonStop, 0);
         this.Controls.SetChildIndex(this.threeStateButtonPlay, 0);
         this.Controls.SetChildIndex(this.buttonExDelete, 0);
         this.Controls.SetChildIndex(this.linkLabelExMore, 0);
         this.Controls.SetChildIndex(this.labelRecordingTime, 0);
         this.Controls.SetChildIndex(this.bottomPanel, 0);
         this.bottomPanel.ResumeLayout(false);
         this.panelDeviceSettings.ResumeLayout(false);
         this.panelDeviceSettings.PerformLayout();
         this.ResumeLayout(false);
      }

      private delegate void PlaybackTimerDelegate ();
      private delegate void RecordingTimerDelegate ();

      /// <summary>
      /// Dialog states. Waiting covers every asynchronous grabber call still in progress, with
      /// waitMode naming the state expected next.
      /// </summary>
      private enum Mode
      {
         None = 0,
         NoSignal = 1,
         Waiting = 2,
         ReadyToRecord = 3,
         CountdownToRecording = 4,
         Recording = 5,
         Playback = 6
      }
   }
}
