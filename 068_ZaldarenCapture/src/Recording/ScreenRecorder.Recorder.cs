using Zaldaren.Capture.Model;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// The recording-thread half of the screen recorder: the capture adapter program records the region
/// between start and stop and names the movie file it wrote.
/// </summary>
public sealed partial class ScreenRecorder
{
    void StartRecordingRecordingThread()
    {
        this.recorder.CloseOutputFileProgress += recorder_CloseFilesProgress;
        this.recorder.OnCloseOutputFile += recorder_OnCloseOutputFile;

        var settings = new ScreenRecorderSettings
        {
            RecordSpeakers = captureSettings.RecordSpeakers,
            RecordMicrophone = captureSettings.RecordMicrophone,
            MoveWindowsToRecordingArea = captureSettings.MoveWindowsToRecordingArea,
            ShowSystemTrayDuringRecording = captureSettings.ShowSystemTrayDuringRecording,
            WorkingFolder = captureSettings.WorkingFolder,
            SoundDeviceNameXP = captureSettings.SoundDeviceNameXP,
            SoundDevice = captureSettings.SoundDevice,
            SoundSource = captureSettings.SoundSource,
            VistaSoundDevice = captureSettings.VistaSoundDevice,
            VistaMicrophoneID = captureSettings.VistaMicrophoneID,
            VistaPCSoundSourceName = captureSettings.VistaPCSoundSourceName,
            VistaMicSoundSourceName = captureSettings.VistaMicSoundSourceName,
            SoundFormat = (int)captureSettings.SoundFormat
        };

        jtf.Run(() => recorder.StartAsync(screen.Bounds, settings, physicalRecordingRectangle.UnwrapPhysical()));
    }

    void StopRecordingRecordingThread()
    {
        jtf.Run(() => recorder.StopAsync());
        this.Filename = jtf.Run(() => recorder.GetFilenameAsync());

        this.recorder.CloseOutputFileProgress -= recorder_CloseFilesProgress;
        this.recorder.OnCloseOutputFile -= recorder_OnCloseOutputFile;
    }
}
