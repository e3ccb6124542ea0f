/*
 * Hosts a WPF screen-recording player inside a WinForms control, together with a TrimmingPlayBar,
 * and keeps the two in step while an action's start, end or background frame is trimmed. Assigning
 * ActionData loads the recording if its filename changed, then hands the data to the play bar,
 * whose UpdatePlaybar sets Selected; Selected seeks the player to the chosen frame. Frames become
 * milliseconds through FrameAsTime, using the player's frame rate. During playback the bar polls
 * playbar_PlayTimeUpdating, which reports finished once the player reaches PlaybackLastFrame; in
 * start-frame mode a 350 ms timer then sends play back to the start. A context menu saves the
 * whole movie, the trimmed clip or a PNG.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace Zaldaren.Capture.Controls.FlashbackPreviewControl;

using Zaldaren.Capture.Recording;

using StreamJsonRpc;

/// <summary>
/// An instance of a <see cref="FlashbackPlayerHost"/> for trimming.
/// </summary>
public sealed partial class TrimmingHost : FlashbackPlayerHost
{
    /// <summary>
    /// Create a new instance of the <see cref="TrimmingHost"/>.
    /// </summary>
    public TrimmingHost()
    {
        SetStyle(ControlStyles.UserPaint, value: true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, value: true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, value: true);

        // InitializeComponent must run first, because it creates playbar and fbrPlayer, which the
        // binding and the event hookups below use.
        InitializeComponent();
        InitializeTimer();

        // The player is driven over a JSON-RPC stream of the Playback connection type, so the
        // stream must exist before the player is bound and is disposed together with the player.
        fbrPlayerStream = CaptureStream.Create(Model.ConnectionType.Playback);
        var fbrPlayerServer = JsonRpc.Attach<Model.IScreenRecordingPlayback>(fbrPlayerStream);
        fbrPlayer.Bind(fbrPlayerServer);

        // One pixel of padding on every side leaves a border around the docked player host.
        DockPadding.All = 1;
        playbar.BringToFront();

        fbrPlayer.OnRightClick += fbrPlayer_OnRightClick;
        fbrPlayer.OnCurrentFrameChanged += fbrPlayer_OnCurrentFrameChanged;

        // The play bar drives the player through these three events, and Dispose unhooks the same
        // three.
        playbar.PlayPauseChanged += playbar_PlayPauseChanged;
        playbar.PlayTimeReset += playbar_PlayTimeReset;
        playbar.PlayTimeUpdating += playbar_PlayTimeUpdating;
    }

    public EventHandler<EventArgs>? OnCurrentFrameChanged;

    #region Private Fields

    private readonly Stream fbrPlayerStream;
    private IActionData? actionData;
    private readonly System.Windows.Forms.Timer timer = new();

    #endregion

    /// <summary>
    /// Each frame change from the player makes the bar pull the time at once, so the playhead
    /// follows seeks and playback between the bar's own timer ticks.
    /// </summary>
    private void fbrPlayer_OnCurrentFrameChanged(object? sender, int e)
    {
        playbar.NotifyPlayTimeUpdating();
    }

    private Size ProjectSize { get; set; }
    public IRecordingEditor? RecordingEditor { get; set; }
    /// <summary>
    /// The project size feeds the project-size PNG export. The MP4 handlers do nothing while the
    /// editor is null.
    /// </summary>
    public void Initialize(Size projectSize, IRecordingEditor? recordingEditor)
    {
        ProjectSize = projectSize;
        RecordingEditor = recordingEditor;
    }


    /// <summary>
    /// Determines what clicking the item does
    /// </summary>
    private void fbrPlayer_OnRightClick(object? sender, EventArgs e)
    {
        contextMenu.Show(Cursor.Position);
    }

    /// <summary>
    /// Determines what clicking the item does
    /// </summary>
    private void menuItemSaveToMp4_Click(object? sender, EventArgs e)
    {
        if (RecordingEditor is not null)
        {
            // Passes -1 for both frame bounds, where the clip handler below passes the action's
            // start and end frames.
            SaveMovieToFile(FindForm(), RecordingEditor, fbrPlayer, -1, -1);
        }
    }

    /// <summary>
    /// Determines what clicking the item does
    /// </summary>
    private void menuItemSaveClipToMp4_Click(object? sender, EventArgs e)
    {
        if (RecordingEditor is not null)
        {
            if (ActionData is not null)
            {
                SaveMovieToFile(FindForm(), RecordingEditor, fbrPlayer, ActionData.ActionStartFrame, ActionData.ActionEndFrame);
            }
        }
    }

    /// <summary>
    /// Determines what clicking the item does
    /// </summary>
    private void menuItemSaveToPngOriginalSize_Click(object? sender, EventArgs e)
    {
        // Size.Empty here, against ProjectSize in the next handler, is the only difference between
        // the two PNG exports.
        SaveScreenshotToFile(FindForm(), RecordingEditor, fbrPlayer, Size.Empty);
    }

    /// <summary>
    /// Determines what clicking the item does
    /// </summary>
    private void menuItemSaveToPngProjectSize_Click(object? sender, EventArgs e)
    {
        SaveScreenshotToFile(FindForm(), RecordingEditor, fbrPlayer, ProjectSize);
    }

    /// <summary>
    /// Gets the frame count.
    /// </summary>
    public int Frames => fbrPlayer?.Frames ?? 0;

    /// <summary>
    /// Toggle muting audio during playback
    /// </summary>
    internal void Mute(bool mute)
    {
        // The play bar mutes on a mouse press and unmutes on release, so sound stays off while a
        // marker is dragged.
        fbrPlayer.MuteSound = mute;
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }

        // Handlers are unhooked before playbar and fbrPlayer are disposed and nulled, and the RPC
        // stream is disposed after the player that was bound to it.
        if (disposing)
        {
            // unhook our own player
            timer.Stop();
            timer.Dispose();
            playbar.PlayPauseChanged -= playbar_PlayPauseChanged;
            playbar.PlayTimeReset -= playbar_PlayTimeReset;
            playbar.PlayTimeUpdating -= playbar_PlayTimeUpdating;
            playbar.Dispose();
            playbar = null!;

            if (fbrPlayer is not null)
            {
                fbrPlayer.OnRightClick -= fbrPlayer_OnRightClick;
                fbrPlayer.OnCurrentFrameChanged -= fbrPlayer_OnCurrentFrameChanged;
                fbrPlayer.Dispose();
                fbrPlayer = null!;
                fbrPlayerStream?.Dispose();
            }
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Runs on each play-bar timer tick and each player frame change. It converts the player's
    /// frame to milliseconds for the bar and reports finished from PlaybackLastFrame on. For
    /// example, at 30 fps with ActionEndFrame 90 and no override, finished is reported from frame
    /// 89, whose time is 2966 ms.
    /// </summary>
    private void playbar_PlayTimeUpdating(object? sender, PreviewTimerEventArgs args)
    {
        if (fbrPlayer is not null)
        {
            var frame = fbrPlayer.CurrentFrame;
            var frameTime = FrameAsTime(frame);

            args.CurrentTime = frameTime;
            if (fbrPlayer.CurrentFrame >= PlaybackLastFrame)
            {
                args.Finished = true;

                // Only start-frame mode schedules the 350 ms timer that jumps back to the start.
                // The bar pauses itself after this handler returns.
                if (Selected is TrimmingHostSelected.StartFrame)
                {
                    StartResetPlaybackTimer();
                }
            }
        }
    }

    private void InitializeTimer()
    {
        timer.Interval = 350;
        timer.Tick += ResetPlaybackTimer;
    }

    public void StartResetPlaybackTimer()
    {
        timer.Start();
    }

    public void StopResetPlaybackTimer()
    {
        timer.Stop();
    }

    /// <summary>
    /// The timer is stopped first, so each StartResetPlaybackTimer gives a single reset.
    /// ResetPlayTime raises PlayTimeReset, and playbar_PlayTimeReset then seeks the player back.
    /// </summary>
    private void ResetPlaybackTimer(object? sender, EventArgs e)
    {
        StopResetPlaybackTimer();
        playbar.ResetPlayTime();
    }

    /// <summary>
    /// Reads as null before the first assignment, despite the non-nullable type. Assigning the same
    /// instance again does nothing.
    /// </summary>
    public IActionData ActionData
    {
        get => actionData!;
        set
        {
            if (actionData != value)
            {
                actionData = value;
                UpdateActionData();
            }
        }
    }

    public void UpdatePlaybar()
    {
        playbar.UpdatePlaybar();
    }

    /// <summary>
    /// The movie loads before the bar gets the data, because the bar's UpdatePlaybar sets Selected,
    /// which seeks the player and reads frame times from it.
    /// </summary>
    private void UpdateActionData()
    {
        LoadMovie();
        playbar.ActionData = ActionData;
    }

    /// <summary>
    /// Reloads only when the filename differs. An empty filename leaves the player unloaded.
    /// </summary>
    private void LoadMovie()
    {
        if (fbrPlayer.Filename != ActionData.Filename)
        {
            if (fbrPlayer.IsMovieLoaded)
            {
                fbrPlayer.UnloadFile();
            }

            var fileName = ActionData.Filename;
            if (!String.IsNullOrEmpty(fileName))
            {
                LoadFBRFrame(ActionData.ActionStartFrame, fileName, false);
            }
        }
    }

    /// <summary>
    /// Milliseconds from the frame and the frame rate, truncated: frame 45 at 30 fps is 1.5 s, so
    /// 1500.
    /// </summary>
    public int FrameAsTime(int currentFrame)
    {
        var totalSeconds = (float)currentFrame / ((float)fbrPlayer.FramesPerSec);
        var totalTime = (int)(totalSeconds * 1000);
        return totalTime;
    }

    /// <summary>
    /// Rounds to the nearest frame: 1.52 s at 30 fps is 45.6, giving 46.
    /// </summary>
    public int TimeAsFrame(float secs)
    {
        var frameNumber = Math.Round(secs * (float)fbrPlayer.FramesPerSec);
        return (int)frameNumber;
    }

    /// <summary>
    /// The bar copies this value in UpdatePlaybar, because single-frame mode has nothing to play.
    /// </summary>
    public bool SupportsPlayback => Selected is not TrimmingHostSelected.SingleFrame;

    /// <summary>
    /// Seeks to the background frame in single-frame mode and to the action start frame otherwise;
    /// GotoFrame also sets the bar's time.
    /// </summary>
    private void playbar_PlayTimeReset(object? sender, EventArgs e)
    {
        if (Selected is TrimmingHostSelected.SingleFrame)
        {
            GotoFrame(ActionData.BackgroundFrame);
        }
        else
        {
            GotoFrame(ActionData.ActionStartFrame);
        }
    }

    /// <summary>
    /// Play is called on every toggle, and Pause then follows the bar's new state, so both playing
    /// and pausing go through this path.
    /// </summary>
    private void playbar_PlayPauseChanged(object? sender, EventArgs e)
    {
        if (SupportsPlayback)
        {
            fbrPlayer.Play();
            fbrPlayer.Pause = playbar.Paused;
        }
    }

    public void LoadFBR(string filename, bool play)
    {
        LoadFBRFrame(0, filename, play);
    }

    /// <summary>
    /// Seeks to PlaybackFirstFrame, which is the action's start frame or 0 without action data,
    /// then sets the bar's total to the player's length.
    /// </summary>
    public void LoadFBRFrame(int frame, string filename, bool play)
    {
        fbrPlayer.LoadFile(filename);

        // loads first then gotoFrame
        GotoFrame(PlaybackFirstFrame);

        // for playback of entire recording
        playbar.TotalTime = fbrPlayer.Length;

        if (play)
        {
            fbrPlayer.Play();
            playbar.Paused = false;
        }
    }

    /// <summary>
    /// Seeks the player and moves the bar's time together, so every seek made by this control or
    /// the play bar keeps the two in step.
    /// </summary>
    public void GotoFrame(int frame)
    {
        fbrPlayer.GotoFrame(frame);
        playbar.CurrentTime = FrameAsTime(frame);
    }

    /// <summary>
    /// The setter writes through to ActionData and is ignored when there is none.
    /// </summary>
    private int PlaybackFirstFrame
    {
        get => ActionData is null ? 0 : ActionData.ActionStartFrame;
        set
        {
            if (ActionData is not null)
            {
                ActionData.ActionStartFrame = value;
            }
        }
    }

    private int PlaybackLastFrame
    {
        // -1 means no override is set, so the last frame falls back to ActionEndFrame minus one,
        // or to the last frame of the recording without trim data.
        get => playbackLastFrame is not -1 ? playbackLastFrame : ActionData is null ? Frames - 1 : ActionData.ActionEndFrame - 1;
        set => playbackLastFrame = value;
    }

    /// <summary>
    /// Stays -1 unless the PlaybackLastFrame setter is used.
    /// </summary>
    private int playbackLastFrame = -1;
    private TrimmingHostSelected selected = TrimmingHostSelected.StartFrame;

    /// <summary>
    /// Defines what is shown in the trimming control.
    /// </summary>
    public TrimmingHostSelected Selected
    {
        get => selected;
        set
        {
            if (selected != value)
            {
                selected = value;

                // Seeking happens only on a change and only with action data. EndFrame shows
                // ActionEndFrame itself, while playback stops one frame earlier, at
                // PlaybackLastFrame.
                if (ActionData is not null)
                {
                    switch (selected)
                    {
                        case TrimmingHostSelected.StartFrame:
                            GotoFrame(ActionData.ActionStartFrame);
                            break;
                        case TrimmingHostSelected.EndFrame:
                            GotoFrame(ActionData.ActionEndFrame);
                            break;
                        case TrimmingHostSelected.SingleFrame:
                            GotoFrame(ActionData.BackgroundFrame);
                            break;

                        case TrimmingHostSelected.None:
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // The bar's markers depend on Selected, so the bar is repainted.
                    playbar.Invalidate();
                }
            }
        }
    }
}
