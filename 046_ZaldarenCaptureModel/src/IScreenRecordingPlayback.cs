/*
 * Asynchronous, disposable contract for playing a recording: load or unload a file, play, pause,
 * mute, jump to a frame, and receive the current frame number through OnCurrentFrameChanged.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.Capture.Model
{
    public interface IScreenRecordingPlayback : IDisposable
    {
        Task<string> GetInstanceNameAsync();

        Task<bool> GetMuteSoundAsync();
        Task SetMuteSoundAsync(bool muteSound);

        Task<bool> GetPauseAsync();
        Task SetPauseAsync(bool isPaused);

        Task<ScreenRecordingFile> TryLoadFileAsync(string filename);

        Task UnloadFileAsync();

        Task PlayAsync();

        event EventHandler<int> OnCurrentFrameChanged;

        Task GotoFrameAsync(int frame);
    }
}
