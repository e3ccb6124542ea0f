namespace Zaldaren.Capture.Settings;

/// <summary>
/// Several device identity fields sit side by side, and each is read by a different audio path.
/// </summary>
public interface ICaptureSettingProperties
{
    bool RecordSpeakers { get; set; }
    bool RecordMicrophone { get; set; }
    bool MoveWindowsToRecordingArea { get; set; }
    bool ShowSystemTrayDuringRecording { get; set; }
    string WorkingFolder { get; set; }
    string SoundDeviceNameXP { get; set; }
    /// <summary>
    /// This is an index, like SoundSource, so it relies on a stable device order.
    /// </summary>
    int SoundDevice { get; set; }
    /// <summary>
    /// This value is the index of the sound source in the array of available sound sources from an IAudioInputSelector.
    /// Using this index to pull the selected device information helps ensure the device source recorded from will be in sync with what was configured regardless of the order of available sources.
    /// </summary>
    int SoundSource { get; set; }
    string VistaSoundDevice { get; set; }
    int VistaMicrophoneID { get; set; }
    string VistaPCSoundSourceName { get; set; }
    string VistaMicSoundSourceName { get; set; }
    /// <summary>
    /// SoundFormat is a flags enum, so combined values can be stored here.
    /// </summary>
    SoundFormat SoundFormat { get; set; }
}
