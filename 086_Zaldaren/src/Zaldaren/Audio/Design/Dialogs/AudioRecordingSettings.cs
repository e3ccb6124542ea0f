/*
 * Builds the modal audio settings dialog. A static entry point creates an AudioSettingsForm,
 * embeds this control in it and fills the playback and recording device lists. On OK it writes the
 * chosen device names to WavePlayer and WaveRecorder and pushes the track bar value to the
 * recording mixer line. InitMixer reads the volume range from the system mixers when the dialog
 * loads and again whenever the recording selection changes. The open form is kept in a static
 * field so the static Set as default and Reset handlers can reach the embedded control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Dalretro.Audio;

using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio.Design.Dialogs;

public sealed class AudioRecordingSettings : BaseUserControl
{
 private AudioRecordingSettings()
 {
  InitializeComponent();
  comboBoxRecordingDevice.SelectedIndexChanged += ComboBoxRecordingDeviceSelectedIndexChanged;
 }

 /// <summary>
 /// Works on copies of the current and default XML settings and stores both back into
 /// AudioDefaultsSettings only when the dialog returns OK. A null owner falls back to the
 /// application's main form when there is one.
 /// </summary>
 internal static bool ShowAudioRecordingSettings(Form ownerform,
  bool canchangerecordingsettings)
 {
  var xmlsetting = AudioDefaultsSettings.XmlSettings;
  var dxmlsetting = AudioDefaultsSettings.XmlSettingsDefault;

  if (ownerform == null && ZaldarenApplication.MainForm != null) ownerform = ZaldarenApplication.MainForm;
  if (ShowAudioRecordingSettings(ownerform, ref xmlsetting, ref dxmlsetting, canchangerecordingsettings))
  {
   AudioDefaultsSettings.XmlSettings = xmlsetting;
   AudioDefaultsSettings.XmlSettingsDefault = dxmlsetting;
   return true;
  }

  return false;
 }

 /// <summary>
 /// Both strings must be non-null because their Length is read, and an empty string leaves the
 /// matching AudioDefaultsSettings value unchanged. On OK the ref parameters receive the settings
 /// as they stand after the dialog, which the Set as default and Reset handlers may have changed.
 /// </summary>
 internal static bool ShowAudioRecordingSettings(Form ownerform, ref string xml,
  ref string defaultsettings, bool canchangerecordingsettings)
 {
  var result = false;

  if (xml.Length > 0) AudioDefaultsSettings.XmlSettings = xml;
  if (defaultsettings.Length > 0) AudioDefaultsSettings.XmlSettingsDefault = defaultsettings;

  using (var form = new AudioSettingsForm())
  {
   form.OnSetAsDefault += form_OnSetAsDefault;
   form.OnReset += form_OnReset;
   form.Icon = ZaldarenApplication.AppIcon;

   var audiorecordingsettings = new AudioRecordingSettings { Location = new Point(0, 5) };
   form.ClientSize = new Size(audiorecordingsettings.Width, audiorecordingsettings.Height + 65);
   form.Controls.Add(audiorecordingsettings);

   form.AudioRecordingSettings = audiorecordingsettings;

   form.CanReset = canchangerecordingsettings;
   // Must be assigned before InitDialog and ShowDialog, since the static Reset and Set as default
   // handlers find the control only through this field.
   audiosettingsform = form;
   audiorecordingsettings.InitDialog();

   Application.DoEvents();

   audiorecordingsettings.TabIndex = 0;
   audiorecordingsettings.Focus();
   if (form.ShowDialog(ownerform) == DialogResult.OK)
   {
    // The localized Same As System entry is stored as the fixed text "Same As System", which the
    // two list loaders map back to the localized entry.
    var playbackdevicename = ((AudioDeviceItem)audiorecordingsettings.comboBoxPlaybackDevice.SelectedItem).Text;
    WavePlayer.AudioPlaybackSetting =
     playbackdevicename == Properties.Resources.SameAsSystem ? "Same As System" : playbackdevicename;

    var recordingdevicename = ((AudioDeviceItem)audiorecordingsettings.comboBoxRecordingDevice.SelectedItem).Text;
    WaveRecorder.AudioRecordingSetting =
     recordingdevicename == Properties.Resources.SameAsSystem ? "Same As System" : recordingdevicename;

    audiorecordingsettings.SetRecordingLineVolume(audiorecordingsettings.trackBarVolume.Value);

    xml = AudioDefaultsSettings.XmlSettings;
    defaultsettings = AudioDefaultsSettings.XmlSettingsDefault;
    result = true;
   }
  }

  return result;
 }

 private static AudioSettingsForm audiosettingsform;
 private List<AudioDeviceItem> recordingDevices = [];
 private List<AudioDeviceItem> playbackDevices = [];
 /// <summary>
 /// True while InitMixer fills the track bar, so a selection change during that time does not start
 /// a second mixer reload.
 /// </summary>
 private bool loading;

 /// <summary>
 /// This single instance is the first entry of both device lists, with -1 outside the real device
 /// indices; InitMixer recognizes it by reference.
 /// </summary>
 private readonly AudioDeviceItem sameAsSystem = new(Properties.Resources.SameAsSystem, -1);

 /// <summary>
 /// The combo boxes must be filled before InitMixer, which reads the selected recording device.
 /// Reset also calls this method to reload the control.
 /// </summary>
 private void InitDialog()
 {
  LoadPlayBackDeviceList();
  LoadRecordingDevices();
  InitMixer();

  LoadResources();
 }

 private void LoadResources()
 {
  pictureBoxPlayback.Image = StockResources.GetSharedImage(StockImages.Speaker);
  pictureBoxRecording.Image = StockResources.GetSharedImage(StockImages.AudioMicrophone32x32);
 }

 /// <summary>
 ///  Loads the playback device list.
 /// </summary>
 private void LoadPlayBackDeviceList()
 {
  var playbackDeviceNames = WavePlayer.AudioDeviceNames;
  // Each name becomes an item carrying its index, with Same As System put in front, so the device
  // at index i sits at list position i + 1; for names A and B the list is Same As System, A(0),
  // B(1).
  playbackDevices = playbackDeviceNames.Select((_, i) => new AudioDeviceItem(playbackDeviceNames[i], i))
   .Prepend(sameAsSystem).ToList();
  comboBoxPlaybackDevice.DataSource = playbackDevices;

  string defaultDeviceName = WavePlayer.AudioPlaybackSetting == "Same As System"
   ? Properties.Resources.SameAsSystem
   : WavePlayer.AudioPlaybackSetting;

  // FindIndex gives -1 when the saved name is not in the list, and Math.Max turns that into 0, so
  // a missing device falls back to Same As System; with setting B above the index is 2.
  comboBoxPlaybackDevice.SelectedIndex =
   Math.Max(0, playbackDevices.FindIndex(device => device.Text == defaultDeviceName));
 }

 #region LoadRecordingDevices routine

 /// <summary>
 ///  Loads the recording devices.
 /// </summary>
 private void LoadRecordingDevices()
 {
  var recordingDeviceNames = WaveRecorder.AudioRecordingDeviceNames;
  recordingDevices = recordingDeviceNames.Select((_, i) => new AudioDeviceItem(recordingDeviceNames[i], i))
   .Prepend(sameAsSystem).ToList();
  comboBoxRecordingDevice.DataSource = recordingDevices;

  // Determine the default device.
  string defaultDeviceName = WaveRecorder.AudioRecordingSetting == "Same As System"
   ? Properties.Resources.SameAsSystem
   : WaveRecorder.AudioRecordingSetting;

  // A changed index can raise SelectedIndexChanged, which reloads the mixer unless loading is set;
  // InitDialog calls InitMixer afterwards in any case.
  comboBoxRecordingDevice.SelectedIndex =
   Math.Max(0, recordingDevices.FindIndex(device => device.Text == defaultDeviceName));
 }

 #endregion

 #region InitMixer routine

 /// <summary>
 ///  Sets the line volume.
 /// </summary>
 /// <param name="volume">
 ///  The volume.
 /// </param>
 private void SetRecordingLineVolume(int volume)
 {
  // Uses the recorder's current device name rather than the combo box; if no mixer has that name,
  // nothing is set.
  var destinationLine = GetRecordingDestinationLine(WaveRecorder.AudioRecordingDeviceName);
  if (destinationLine == null) return;

  if (destinationLine.Controls is { Length: > 0 })
   if (destinationLine.Sources != null)
    foreach (var mixerControl in destinationLine.Controls)
    {
     // For a list control, the source line whose ID matches the list's selected entry gets the
     // volume on its first integer control and the method returns. If that source has no integer
     // control, the search stops and the remaining controls are still visited.
     if (mixerControl is MixerListControl mixerListControl)
      foreach (var mixerLine in destinationLine.Sources)
      {
       if (mixerListControl.Lines != null && mixerListControl.Value < mixerListControl.Lines.Length
                                          && mixerListControl.Lines != null
                                          && mixerListControl.Value < mixerListControl.Lines.Length
                                          && mixerLine.MixerLineID ==
                                          mixerListControl.Lines[mixerListControl.Value].MixerLineID)
       {
        foreach (var control in mixerLine.Controls)
         if (control is MixerIntControl)
         {
          control.Value = volume;
          return;
         }

        break;
       }
      }

     // An integer control directly on the destination line is set as well, and the loop goes on,
     // so every such control receives the value.
     if (mixerControl is MixerIntControl)
      mixerControl.Value = volume;
    }
 }

 /// <summary>
 /// Copies the range and current value of the first usable integer control into the track bar. If
 /// no mixer matches, the track bar keeps its previous settings.
 /// </summary>
 private void InitMixer()
 {
  // Get the recording destination line.
  var selectedDevice = comboBoxRecordingDevice.SelectedItem as AudioDeviceItem;
  // "Same as system" records from device 0, as the recorder does for that setting.
  var destinationLine = selectedDevice == null
   ? GetRecordingDestinationLine()
   : GetRecordingDestinationLine(selectedDevice == sameAsSystem ? WaveRecorder.AudioRecordingDeviceNames.FirstOrDefault() : selectedDevice.Text);
  // A null name, as when Same As System is chosen with no recording devices, normally finds no
  // mixer and the method ends here.
  if (destinationLine == null) return;

  loading = true;
  try
  {
   // The first control that yields a range wins. A list control searches its selected source line,
   // or the first source when the list has no usable first line; a plain integer control is used
   // directly.
   foreach (var mixerControl in destinationLine.Controls)
   {
    if (mixerControl is MixerListControl mixerListControl)
    {
     if (mixerListControl.Lines.Length > 0 && mixerListControl.Lines[0] != null)
     {
      foreach (var mixerLine in destinationLine.Sources)
       if (mixerLine.MixerLineID == mixerListControl.Lines[mixerListControl.Value].MixerLineID)
       {
        foreach (var mixerControl2 in mixerLine.Controls)
         if (mixerControl2 is MixerIntControl mixerIntControl2)
         {
          // Now cache the volume settings.
          trackBarVolume.Maximum = mixerIntControl2.Maximum;
          // Steps are a tenth and a hundredth of the maximum by integer division, so a maximum of
          // 65535 gives 6553 and 655.
          trackBarVolume.LargeChange = mixerIntControl2.Maximum / 10;
          trackBarVolume.SmallChange = mixerIntControl2.Maximum / 100;
          trackBarVolume.Minimum = mixerIntControl2.Minimum;
          trackBarVolume.Value = mixerControl2.Value;
          return;
         }

        break;
       }
     }
     else if (destinationLine.Sources.Length > 0)
      foreach (var mixerControl2 in destinationLine.Sources[0].Controls)
       if (mixerControl2 is MixerIntControl intControl2)
       {
        // Now cache the volume settings.
        trackBarVolume.Maximum = intControl2.Maximum;
        trackBarVolume.LargeChange = intControl2.Maximum / 10;
        trackBarVolume.SmallChange = intControl2.Maximum / 100;
        trackBarVolume.Minimum = intControl2.Minimum;
        trackBarVolume.Value = mixerControl2.Value;
        return;
       }
    }

    if (mixerControl is MixerIntControl mixerIntControl)
    {
     trackBarVolume.Maximum = mixerIntControl.Maximum;
     trackBarVolume.Minimum = mixerIntControl.Minimum;

     trackBarVolume.LargeChange = mixerIntControl.Maximum / 10;
     trackBarVolume.SmallChange = mixerIntControl.Maximum / 100;

     trackBarVolume.Value = mixerControl.Value;
     return;
    }
   }
  }
  finally
  {
   loading = false;
  }
 }

 #endregion

 #region comboBoxRecordingDevice_SelectedIndexChanged routine

 private void ComboBoxRecordingDeviceSelectedIndexChanged(object sender,
  EventArgs e)
 {
  if (loading) return;

  loading = true;
  try
  {
   InitMixer();
  }
  finally
  {
   loading = false;
  }
 }

 #endregion

 #region form_OnReset routine

 /// <summary>
 /// Makes the current settings the defaults, and does nothing unless the dialog is open with this
 /// control attached. The current value is read first so that XmlSettings is assigned its own
 /// earlier value after the copy.
 /// </summary>
 private static void form_OnSetAsDefault(object sender, EventArgs e)
 {
  if (audiosettingsform?.AudioRecordingSettings == null) return;
  var defaultsettings = AudioDefaultsSettings.XmlSettings;

  // NOTE: This is to get the value as default.
  AudioDefaultsSettings.XmlSettingsDefault = AudioDefaultsSettings.XmlSettings;

  // NOTE: Set it back.
  AudioDefaultsSettings.XmlSettings = defaultsettings;
 }

 /// <summary>
 /// With the dialog open, the settings return to the stored defaults and the lists and track bar
 /// are reloaded. Otherwise fixed values are written: 24 kbps, 44 kHz, 16 bits per sample and a
 /// 44100 Hz sample rate.
 /// </summary>
 private static void form_OnReset(object sender, EventArgs e)
 {
  if (audiosettingsform?.AudioRecordingSettings != null)
  {
   AudioDefaultsSettings.XmlSettings = AudioDefaultsSettings.XmlSettingsDefault;

   // Reset the interface.
   audiosettingsform.AudioRecordingSettings.InitDialog();
  }
  else
  {
   AudioDefaultsSettings.EncodingBitrate = EncodingBitrates.Br24Kbps;
   AudioDefaultsSettings.EncodingFrequency = Frequencies.Fq44KHz;
   AudioDefaultsSettings.RecordingBitsPerSample = 16;
   AudioDefaultsSettings.RecordingSampleRate = 44100;
  }
 }

 #endregion

 #region GetRecordingDestinationLine routine

 /// <summary>
 ///  Gets the recording destination line.
 /// </summary>
 private static DestinationLine GetRecordingDestinationLine()
 {
  return GetRecordingDestinationLine(WaveRecorder.AudioRecordingDeviceName);
 }

 #endregion

 #region GetRecordingDestinationLine routine

 /// <summary>
 ///  Gets the recording destination line.
 /// </summary>
 private static DestinationLine GetRecordingDestinationLine(string devicename)
 {
  DestinationLine destinationLine = null;
  Mixer mixer = new();

  try
  {
   // Mixer names are compared ordinally and case-insensitively, and the first match wins; with no
   // match the result stays null.
   for (var i = 0; i < Mixer.MixerCount; i++)
   {
    mixer.MixerNo = i;
    if (string.Compare(mixer.MixerName, devicename, StringComparison.OrdinalIgnoreCase) == 0)
    {
     destinationLine = mixer.GetDestination(Mixer.Recording);
     break;
    }
   }
  }
  catch (Exception e)
  {
   // Mixer errors are shown to the user rather than thrown, and the caller then receives null.
   MessageBoxEx.Show("Mixer error: " + e);
  }
  finally
  {
   mixer.Dispose();
   mixer = null;
  }

  return destinationLine;
 }

 #endregion

 #region Component Designer generated code

 private IContainer components;
 private MetroLabel labelPlaybackHeader;
 private PictureBox pictureBoxPlayback;
 private MetroLabel labelPlaybackDevice;
 private MetroComboBox comboBoxPlaybackDevice;
 private MetroLabel labelRecordingHeader;
 private PictureBox pictureBoxRecording;
 private MetroLabel labelRecordingDevice;
 private MetroComboBox comboBoxRecordingDevice;
 private MetroLabel labelVolume;
 private MetroTrackBar trackBarVolume;
 private MetroLabel labelMin;
 private MetroLabel labelMax;

 protected override void Dispose(bool disposing)
 {
  if (disposing)
  {
   components?.Dispose();
  }

  base.Dispose(disposing);
 }

 private void InitializeComponent()
 {
  var resources = new ComponentResourceManager(typeof(AudioRecordingSettings));
  labelPlaybackHeader = new MetroLabel();
  pictureBoxPlayback = new PictureBox();
  labelPlaybackDevice = new MetroLabel();
  comboBoxPlaybackDevice = new MetroComboBox();
  labelRecordingHeader = new MetroLabel();
  pictureBoxRecording = new PictureBox();
  labelRecordingDevice = new MetroLabel();
  comboBoxRecordingDevice = new MetroComboBox();
  labelVolume = new MetroLabel();
  trackBarVolume = new MetroTrackBar();
  labelMax = new MetroLabel();
  labelMin = new MetroLabel();
  ((ISupportInitialize)pictureBoxPlayback).BeginInit();
  ((ISupportInitialize)pictureBoxRecording).BeginInit();
  ((ISupportInitialize)trackBarVolume).BeginInit();
  SuspendLayout();
  // 
  // labelPlaybackHeader
  // 
  resources.ApplyResources(labelPlaybackHeader, "labelPlaybackHeader");
  labelPlaybackHeader.LabelType = MetroLabelType.Header;
  labelPlaybackHeader.Name = "labelPlaybackHeader";
  // 
  // pictureBoxPlayback
  // 
  resources.ApplyResources(pictureBoxPlayback, "pictureBoxPlayback");
  pictureBoxPlayback.Name = "pictureBoxPlayback";
  pictureBoxPlayback.TabStop = false;
  // 
  // labelPlaybackDevice
  // 
  resources.ApplyResources(labelPlaybackDevice, "labelPlaybackDevice");
  labelPlaybackDevice.Name = "labelPlaybackDevice";
  // 
  // comboBoxPlaybackDevice
  // 
  comboBoxPlaybackDevice.DropDownStyle = ComboBoxStyle.DropDownList;
  resources.ApplyResources(comboBoxPlaybackDevice, "comboBoxPlaybackDevice");
  comboBoxPlaybackDevice.Name = "comboBoxPlaybackDevice";
  // 
  // labelRecordingHeader
  // 
  resources.ApplyResources(labelRecordingHeader, "labelRecordingHeader");
  labelRecordingHeader.LabelType = MetroLabelType.Header;
  labelRecordingHeader.Name = "labelRecordingHeader";
  // 
  // pictureBoxRecording
  // 
  resources.ApplyResources(pictureBoxRecording, "pictureBoxRecording");
  pictureBoxRecording.Name = "pictureBoxRecording";
  pictureBoxRecording.TabStop = false;
  // 
  // labelRecordingDevice
  // 
  resources.ApplyResources(labelRecordingDevice, "labelRecordingDevice");
  labelRecordingDevice.Name = "labelRecordingDevice";
  // 
  // comboBoxRecordingDevice
  // 
  comboBoxRecordingDevice.DropDownStyle = ComboBoxStyle.DropDownList;
  resources.ApplyResources(comboBoxRecordingDevice, "comboBoxRecordingDevice");
  comboBoxRecordingDevice.Name = "comboBoxRecordingDevice";
  // 
  // labelVolume
  // 
  resources.ApplyResources(labelVolume, "labelVolume");
  labelVolume.Name = "labelVolume";
  // 
  // trackBarVolume
  // 
  trackBarVolume.LargeChange = 655;
  resources.ApplyResources(trackBarVolume, "trackBarVolume");
  trackBarVolume.Maximum = 65535;
  trackBarVolume.Name = "trackBarVolume";
  trackBarVolume.SmallChange = 65;
  trackBarVolume.TickFrequency = 0;
  // 
  // labelMax
  // 
  resources.ApplyResources(labelMax, "labelMax");
  labelMax.Name = "labelMax";
  // 
  // labelMin
  // 
  resources.ApplyResources(labelMin, "labelMin");
  labelMin.Name = "labelMin";
  // 
  // AudioRecordingSettings
  // 
  resources.ApplyResources(this, "$this");
  Controls.Add(labelPlaybackHeader);
  Controls.Add(pictureBoxPlayback);
  Controls.Add(labelPlaybackDevice);
  Controls.Add(comboBoxPlaybackDevice);
  Controls.Add(labelRecordingHeader);
  Controls.Add(pictureBoxRecording);
  Controls.Add(labelRecordingDevice);
  Controls.Add(comboBoxRecordingDevice);
  Controls.Add(labelVolume);
  Controls.Add(trackBarVolume);
  Controls.Add(labelMax);
  Controls.Add(labelMin);
  Name = "AudioRecordingSettings";
  ((ISupportInitialize)pictureBoxPlayback).EndInit();
  ((ISupportInitialize)pictureBoxRecording).EndInit();
  ((ISupportInitialize)trackBarVolume).EndInit();
  ResumeLayout(false);
 }

 #endregion
}
