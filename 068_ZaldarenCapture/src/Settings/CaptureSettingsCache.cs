using System;

namespace Zaldaren.Capture.Settings;

/// <summary>
/// A detached snapshot of the capture settings, taken by ICaptureSettings.ToCache and written back
/// by FromCache, so a dialog can edit the values before they are kept.
/// </summary>
[Serializable]
public sealed class CaptureSettingsCache : ICaptureSettingProperties
{
    public bool RecordSpeakers { get; set; }
    public bool RecordMicrophone { get; set; }
    public bool MoveWindowsToRecordingArea { get; set; }
    public bool ShowSystemTrayDuringRecording { get; set; }
    public string WorkingFolder { get; set; } = string.Empty;
    public string SoundDeviceNameXP { get; set; } = string.Empty;
    public int SoundDevice { get; set; }
    public int SoundSource { get; set; }
    public string VistaSoundDevice { get; set; } = string.Empty;
    public int VistaMicrophoneID { get; set; }
    public string VistaPCSoundSourceName { get; set; } = string.Empty;
    public string VistaMicSoundSourceName { get; set; } = string.Empty;
    public SoundFormat SoundFormat { get; set; }
}
