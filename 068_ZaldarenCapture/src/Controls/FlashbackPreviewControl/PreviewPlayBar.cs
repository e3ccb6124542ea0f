using System.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Capture.Controls.FlashbackPreviewControl;


/// <summary>
/// Handler for a timer event between the play bar and preview host.
/// </summary>
public delegate void PreviewTimerHandler(object? sender, PreviewTimerEventArgs args);

/// <summary>
/// The play bar under a recording preview: a play/pause button and a track of the playback time in
/// milliseconds. While playing, a timer asks the host for the current time (PlayTimeUpdating)
/// and pauses when the host says playback has finished; a click or drag on the track scrubs.
/// Written from its callers (PreviewHost, TrimmingHost and the TrimmingPlayBar that derives from it).
/// </summary>
public class PreviewPlayBar : System.Windows.Forms.Control
{
    private const int ButtonWidth = 28;
    private const int TrackMargin = 8;

    private readonly System.Windows.Forms.Timer playTimer = new() { Interval = 40 };
    private int currentTime;
    private int totalTime;
    private bool paused = true;
    private bool supportsPlayback = true;
    private bool finished;
    private bool scrubbing;

    public PreviewPlayBar()
    {
        SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
                 System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer | System.Windows.Forms.ControlStyles.ResizeRedraw, true);
        Dock = System.Windows.Forms.DockStyle.Bottom;
        Height = 40;
        playTimer.Tick += (_, _) => NotifyPlayTimeUpdating();
    }

    /// <summary>Raised when play or pause is pressed; <see cref="Paused"/> holds the new state.</summary>
    public event System.EventHandler? PlayPauseChanged;

    /// <summary>Raised when the play time goes back to the start of playback.</summary>
    public event System.EventHandler? PlayTimeReset;

    /// <summary>Raised while the track is clicked or dragged, with the time in milliseconds.</summary>
    public event System.Action<int>? Scrubbing;

    /// <summary>Asks the host for the current play time and whether playback has finished.</summary>
    public event PreviewTimerHandler? PlayTimeUpdating;

    /// <summary>The play time in milliseconds.</summary>
    public int CurrentTime
    {
        get => currentTime;
        set
        {
            currentTime = value;
            Invalidate();
        }
    }

    /// <summary>The length of the recording in milliseconds.</summary>
    public int TotalTime
    {
        get => totalTime;
        set
        {
            totalTime = value;
            Invalidate();
        }
    }

    public bool Paused
    {
        get => paused;
        set
        {
            paused = value;
            playTimer.Enabled = !paused && SupportsPlayback;
            Invalidate();
        }
    }

    /// <summary>Whether the play button plays; a bar showing one frame has nothing to play.</summary>
    public bool SupportsPlayback
    {
        get => supportsPlayback;
        set
        {
            supportsPlayback = value;
            if (!supportsPlayback)
            {
                playTimer.Enabled = false;
            }
            Invalidate();
        }
    }

    /// <summary>Where playback starts, in milliseconds.</summary>
    protected virtual int PlaybackStartTime => 0;

    /// <summary>Where playback ends, in milliseconds.</summary>
    protected virtual int PlaybackEndTime => TotalTime;

    protected virtual bool SupportsScrubbing => true;

    /// <summary>The area inside the bar's border.</summary>
    protected System.Drawing.Rectangle DrawRect => new(0, 0, Width - 1, Height - 1);

    private System.Drawing.Rectangle ButtonRect(System.Drawing.Rectangle drawRect) =>
        new(drawRect.Left + 4, drawRect.Top + (drawRect.Height - 20) / 2, ButtonWidth - 8, 20);

    /// <summary>The track of the play time, right of the play button.</summary>
    protected System.Drawing.Rectangle PlaybackIndicatorRect(System.Drawing.Rectangle drawRect)
    {
        var left = drawRect.Left + ButtonWidth + TrackMargin;
        var width = System.Math.Max(1, drawRect.Width - ButtonWidth - 2 * TrackMargin);
        return new System.Drawing.Rectangle(left, drawRect.Top + drawRect.Height / 2 - 3, width, 6);
    }

    /// <summary>Asks the host for the play time now; pauses when it reports playback finished.</summary>
    public void NotifyPlayTimeUpdating()
    {
        var args = new PreviewTimerEventArgs { CurrentTime = CurrentTime };
        PlayTimeUpdating?.Invoke(this, args);
        CurrentTime = args.CurrentTime;

        if (args.Finished && !Paused && !scrubbing)
        {
            finished = true;
            Paused = true;
            PlayPauseChanged?.Invoke(this, System.EventArgs.Empty);
        }
    }

    /// <summary>Goes back to the start of playback.</summary>
    public void ResetPlayTime()
    {
        finished = false;
        CurrentTime = PlaybackStartTime;
        PlayTimeReset?.Invoke(this, System.EventArgs.Empty);
    }

    private void TogglePlayPause()
    {
        if (!SupportsPlayback)
        {
            return;
        }

        // Play after playback finished starts again from the beginning.
        if (Paused && finished)
        {
            ResetPlayTime();
        }

        Paused = !Paused;
        PlayPauseChanged?.Invoke(this, System.EventArgs.Empty);
    }

    private int TimeAt(int x)
    {
        var track = PlaybackIndicatorRect(DrawRect);
        var ratio = MathEx.Constrain((x - track.Left) / (double)track.Width, 0.0, 1.0);
        return (int)System.Math.Round(ratio * TotalTime);
    }

    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button != System.Windows.Forms.MouseButtons.Left)
        {
            return;
        }

        var drawRect = DrawRect;
        if (ButtonRect(drawRect).Contains(e.Location))
        {
            TogglePlayPause();
        }
        else if (SupportsScrubbing && TotalTime > 0)
        {
            scrubbing = true;
            Scrub(e.X);
        }
    }

    protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (scrubbing)
        {
            Scrub(e.X);
        }
    }

    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseUp(e);
        scrubbing = false;
    }

    private void Scrub(int x)
    {
        finished = false;
        var time = TimeAt(x);
        CurrentTime = time;
        Scrubbing?.Invoke(time);
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);
        var g = e.Graphics;
        g.Clear(MetroTheme.ColorTable.WindowBottomPanelColor);
        DrawPlayButton(g);
        DrawPlaybackMarkers(g);
        DrawPlaybackTimeIndicator(g);
        DrawPlaybackTime(g);
    }

    private void DrawPlayButton(Graphics g)
    {
        var rect = ButtonRect(DrawRect);
        var color = SupportsPlayback ? MetroTheme.ColorTable.TimelinePlayheadColor : MetroTheme.ColorTable.TrimmingInactivePositionColor;
        using var brush = new SolidBrush(color);
        if (Paused)
        {
            g.FillPolygon(brush, new[] { new Point(rect.Left + 4, rect.Top + 2), new Point(rect.Left + 4, rect.Bottom - 2), new Point(rect.Right - 4, rect.Top + rect.Height / 2) });
        }
        else
        {
            g.FillRectangle(brush, rect.Left + 4, rect.Top + 2, 4, rect.Height - 4);
            g.FillRectangle(brush, rect.Right - 8, rect.Top + 2, 4, rect.Height - 4);
        }
    }

    /// <summary>Draws the track and the played part of it.</summary>
    protected virtual void DrawPlaybackMarkers(Graphics g)
    {
        var track = PlaybackIndicatorRect(DrawRect);
        using var trackBrush = new SolidBrush(MetroTheme.ColorTable.TimelineRulerColor);
        g.FillRectangle(trackBrush, track);

        if (TotalTime > 0)
        {
            var start = track.Left + (int)(track.Width * (PlaybackStartTime / (double)TotalTime));
            var end = track.Left + (int)(track.Width * (PlaybackEndTime / (double)TotalTime));
            using var rangeBrush = new SolidBrush(MetroTheme.ColorTable.TimelineMarkerColor);
            g.FillRectangle(rangeBrush, start, track.Top, System.Math.Max(0, end - start), track.Height);
        }
    }

    /// <summary>Draws the playhead at the current time.</summary>
    protected virtual void DrawPlaybackTimeIndicator(Graphics g)
    {
        if (TotalTime <= 0)
        {
            return;
        }

        var track = PlaybackIndicatorRect(DrawRect);
        var x = track.Left + (int)(track.Width * MathEx.Constrain(CurrentTime / (double)TotalTime, 0.0, 1.0));
        using var pen = new Pen(MetroTheme.ColorTable.TimelinePlayheadColor, 2);
        g.DrawLine(pen, x, track.Top - 4, x, track.Bottom + 4);
    }

    /// <summary>Draws the current and total time, as m:ss.</summary>
    protected virtual void DrawPlaybackTime(Graphics g)
    {
        var text = string.Format("{0:m\\:ss} / {1:m\\:ss}", System.TimeSpan.FromMilliseconds(CurrentTime), System.TimeSpan.FromMilliseconds(TotalTime));
        var track = PlaybackIndicatorRect(DrawRect);
        var textRect = new Rectangle(track.Left, track.Bottom + 2, track.Width, DrawRect.Bottom - track.Bottom - 2);
        System.Windows.Forms.TextRenderer.DrawText(g, text, Font, textRect, MetroTheme.ColorTable.TimelineLabelTextColor,
            System.Windows.Forms.TextFormatFlags.Right | System.Windows.Forms.TextFormatFlags.Top);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            playTimer.Dispose();
        }
        base.Dispose(disposing);
    }
}
