using System;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Capture.Model;

namespace Zaldaren.Capture.Controls.FlashbackPreviewControl;

/// <summary>
/// The WPF player that the preview and trimming hosts put in their ElementHost. The playback itself
/// runs in the capture adapter program (<see cref="IScreenRecordingPlayback"/> over JSON-RPC), which
/// draws each frame into a shared bitmap under the named mutex of its instance; this control shows
/// that bitmap whenever the current frame changes. Remote calls are made blocking through its own
/// JoinableTaskFactory, as FlashbackEditorWrapper does.
/// </summary>
public sealed class ScreenRecordingPlayerWpf : UserControl, IScreenRecordingPlayer, IDisposable
{
    private readonly JoinableTaskFactory jtf = new(new JoinableTaskContext());
    private readonly System.Windows.Controls.Image image = new() { Stretch = Stretch.Uniform };
    private IScreenRecordingPlayback? playback;
    private Mutex? mutex;
    private ScreenRecordingFile? file;
    private int currentFrame;
    private bool pause = true;
    private bool muteSound;

    public ScreenRecordingPlayerWpf()
    {
        Content = image;
        Background = Brushes.Black;
        MouseRightButtonUp += OnMouseRightButtonUp;
    }

    /// <summary>Raised on a right click in the player.</summary>
    public event EventHandler? OnRightClick;

    /// <summary>Raised when the player shows another frame; the int is the new frame.</summary>
    public event EventHandler<int>? OnCurrentFrameChanged;

    /// <summary>
    /// Joins the player to the playback of the adapter program. The adapter draws frames under the
    /// mutex named as its instance, which the client side creates.
    /// </summary>
    public void Bind(IScreenRecordingPlayback screenRecordingPlayback)
    {
        playback = screenRecordingPlayback;
        var instanceName = jtf.Run(() => playback.GetInstanceNameAsync());
        mutex = new Mutex(false, instanceName);
        playback.OnCurrentFrameChanged += Playback_OnCurrentFrameChanged;
    }

    public string? Filename => file?.Filename;

    public int CurrentFrame => currentFrame;

    public bool IsMovieLoaded => file is not null;

    public int Frames => file?.FrameCount ?? 0;

    public int FramesPerSec => file?.FramesPerSecond ?? 0;

    /// <summary>The length of the loaded movie in milliseconds.</summary>
    public int Length => file?.Length ?? 0;

    public bool Pause
    {
        get => pause;
        set
        {
            pause = value;
            if (playback is not null)
            {
                jtf.Run(() => playback.SetPauseAsync(value));
            }
        }
    }

    public bool MuteSound
    {
        get => muteSound;
        set
        {
            muteSound = value;
            if (playback is not null)
            {
                jtf.Run(() => playback.SetMuteSoundAsync(value));
            }
        }
    }

    /// <summary>Loads a recording; a file the adapter cannot load leaves nothing loaded.</summary>
    public void LoadFile(string filename)
    {
        currentFrame = 0;
        file = playback is null ? null : jtf.Run(() => playback.TryLoadFileAsync(filename));
        ShowCurrentFrame();
    }

    public void UnloadFile()
    {
        if (playback is not null)
        {
            jtf.Run(() => playback.UnloadFileAsync());
        }

        file = null;
        currentFrame = 0;
        image.Source = null;
    }

    public void Play()
    {
        pause = false;
        if (playback is not null)
        {
            jtf.Run(() => playback.PlayAsync());
        }
    }

    public void GotoFrame(int frame)
    {
        if (playback is not null)
        {
            jtf.Run(() => playback.GotoFrameAsync(frame));
        }
    }

    private void Playback_OnCurrentFrameChanged(object? sender, int frame)
    {
        currentFrame = frame;
        // The adapter reports frames from its own thread; the image is set on the control's.
        Dispatcher.BeginInvoke(new Action(() =>
        {
            ShowCurrentFrame();
            OnCurrentFrameChanged?.Invoke(this, frame);
        }));
    }

    /// <summary>Copies the shared bitmap of the current frame into the image.</summary>
    private void ShowCurrentFrame()
    {
        if (file is null || mutex is null || file.BitmapHandle == MemoryMappedBitmapHandle.Null)
        {
            return;
        }

        BitmapSource? source = null;
        Connection.Protected(mutex, () =>
        {
            using var shared = new MemoryMappedBitmap(file.BitmapHandle);
            using var bitmap = shared.GetBitmap();
            var data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                source = BitmapSource.Create(data.Width, data.Height, 96, 96, PixelFormats.Bgra32, null, data.Scan0, data.Stride * data.Height, data.Stride);
                source.Freeze();
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        });
        image.Source = source;
    }

    private void OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
        OnRightClick?.Invoke(this, EventArgs.Empty);
    }

    public void Dispose()
    {
        if (playback is not null)
        {
            playback.OnCurrentFrameChanged -= Playback_OnCurrentFrameChanged;
            if (file is not null)
            {
                UnloadFile();
            }
            playback.Dispose();
            playback = null;
        }

        mutex?.Dispose();
        mutex = null;
    }
}
