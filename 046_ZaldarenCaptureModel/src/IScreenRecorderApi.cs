/*
 * Asynchronous contract for driving a screen recording. It starts from screen bounds, settings and
 * a recording rectangle, and stops the recording. It also inserts named markers, moves the
 * recording region, and reads or sets sound volume and line mute. CloseOutputFileProgress carries
 * Current and Overall counts; OnCloseOutputFile carries no data.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Zaldaren.Capture.Model
{
    public interface IScreenRecorderApi
    {
        Task<bool> GetEnableLoggingAsync();
        Task SetEnableLoggingAsync(bool enableLogging);

        Task<string> GetFilenameAsync();

        event EventHandler<CloseOutputFileProgressEventArgs>
            CloseOutputFileProgress;
        event EventHandler OnCloseOutputFile;

        Task<SoundVolume> GetVistaSoundVolumeValueAsync(
            int soundSourceID);

        Task<int> InsertMarkerAsync(string name);

        Task SetRecordingRegionPositionAsync(int x,
                                             int y);

        Task SetSoundLineMuteValueAsync(int deviceid,
                                        int sourceIndex,
                                        bool muted);

        Task SetVistaSoundVolumeValueAsync(int soundSourceID,
                                           int volume);

        Task StartAsync(Rectangle screenBounds,
                        ScreenRecorderSettings captureSettings,
                        Rectangle recordingRect);

        Task StopAsync();
    }
}
