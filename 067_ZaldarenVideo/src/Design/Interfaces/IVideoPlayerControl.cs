/*
 * Declares the low-level playback control: opening a file asynchronously, playing, pausing,
 * seeking and closing. It reports through Opened and PlaybackStateChanged. PauseAsync and
 * SeekAsync return void, so callers cannot await them.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Zaldaren.Video.Design.Interfaces
{
    internal interface IVideoPlayerControl : IDisposable
    {
        event EventHandler Opened;
        event EventHandler PlaybackStateChanged;
        Control Control { get; }
        PlaybackState PlaybackState { get; }
        int PositionMilliseconds { get; set; }
        Image StillFrame { get; }
        Task<bool> OpenFileAsync(string videoFilePath);
        void Close();
        Task PlayAsync();
        void PauseAsync();
        void SeekAsync(int milliseconds);
    }
}
