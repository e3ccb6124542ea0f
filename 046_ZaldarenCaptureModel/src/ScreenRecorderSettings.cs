/*
 * Capture options passed to StartAsync: which audio to record, window and tray behavior, a working
 * folder, and sound device and source choices in XP and Vista forms. Compared by value across
 * every field.
 */
namespace Zaldaren.Capture.Model
{
    public sealed record ScreenRecorderSettings
    {
        public bool RecordSpeakers;
        public bool RecordMicrophone;
        public bool MoveWindowsToRecordingArea;
        public bool ShowSystemTrayDuringRecording;
        public string WorkingFolder;
        public string SoundDeviceNameXP;
        public int SoundDevice;
        public int SoundSource;
        public string VistaSoundDevice;
        public int VistaMicrophoneID;
        public string VistaPCSoundSourceName;
        public string VistaMicSoundSourceName;
        public int SoundFormat;
    }
}
