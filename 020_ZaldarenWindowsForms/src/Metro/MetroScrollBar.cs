using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// A flat scroll bar drawn by MetroScrollBarRenderer: two arrow buttons, a track and a thumb
/// sized to LargeChange. Arrows and track clicks repeat while held; the thumb drags. Raises
/// Scroll (and ValueChanged) like the Windows Forms scroll bars. The subclasses give the
/// orientation.
/// </summary>
[DefaultEvent("Scroll")]
public abstract class MetroScrollBar : Control
{
    private int minimum;
    private int maximum = 100;
    private int value;
    private int smallChange = 1;
    private int largeChange = 10;
    private MetroScrollBarState state;
    private MetroScrollBarState hot;
    private ScrollEventType repeatType;
    private int dragOffset;
    private readonly Timer repeatTimer = new Timer { Interval = 50 };

    public event ScrollEventHandler Scroll;

    public event EventHandler ValueChanged;

    protected MetroScrollBar()
    {
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.Selectable, false);
        TabStop = false;
        repeatTimer.Tick += (sender, e) => Repeat();
    }

    protected abstract ScrollOrientation ScrollOrientation { get; }

    private bool Vertical => ScrollOrientation == ScrollOrientation.VerticalScroll;

    [DefaultValue(0)]
    public int Minimum
    {
        get => minimum;
        set
        {
            minimum = value;
            if (maximum < minimum)
                maximum = minimum;
            Value = this.value;
            Invalidate();
        }
    }

    [DefaultValue(100)]
    public int Maximum
    {
        get => maximum;
        set
        {
            maximum = value;
            if (minimum > maximum)
                minimum = maximum;
            Value = this.value;
            Invalidate();
        }
    }

    [DefaultValue(1)]
    public int SmallChange
    {
        get => smallChange;
        set => smallChange = Math.Max(0, value);
    }

    [DefaultValue(10)]
    public int LargeChange
    {
        get => largeChange;
        set
        {
            largeChange = Math.Max(0, value);
            Invalidate();
        }
    }

    [DefaultValue(0)]
    public int Value
    {
        get => value;
        set
        {
            int v = Math.Max(minimum, Math.Min(maximum, value));
            if (this.value != v)
            {
                this.value = v;
                Invalidate();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The highest value scrolling reaches: the last page starts there.
    /// </summary>
    private int MaxScrollValue => Math.Max(minimum, maximum - Math.Max(largeChange, 1) + 1);

    private int Length => Vertical ? ClientSize.Height : ClientSize.Width;

    private int Breadth => Vertical ? ClientSize.Width : ClientSize.Height;

    private int ArrowLength => Math.Min(Breadth, Length / 2);

    private int TrackLength => Math.Max(0, Length - 2 * ArrowLength);

    private int ThumbLength
    {
        get
        {
            int range = maximum - minimum + 1;
            if (range <= 0 || largeChange >= range)
                return TrackLength;
            return Math.Min(TrackLength, Math.Max(Breadth / 2 + 2, TrackLength * largeChange / range));
        }
    }

    private int ThumbPosition
    {
        get
        {
            int span = MaxScrollValue - minimum;
            int room = TrackLength - ThumbLength;
            return ArrowLength + (span <= 0 ? 0 : (int)((long)room * (Math.Min(value, MaxScrollValue) - minimum) / span));
        }
    }

    private Rectangle Part(int start, int length) => Vertical ? new Rectangle(0, start, Breadth, length) : new Rectangle(start, 0, length, Breadth);

    protected override void OnPaint(PaintEventArgs e)
    {
        var g = e.Graphics;
        MetroScrollBarRenderer.DrawTrack(g, ClientRectangle, Enabled ? ScrollBarState.Normal : ScrollBarState.Disabled);
        var current = state != MetroScrollBarState.None ? state : hot;
        MetroScrollBarRenderer.DrawArrowButton(g, Part(0, ArrowLength), TranslateUpArrowState(ScrollOrientation, current, Enabled));
        MetroScrollBarRenderer.DrawArrowButton(g, Part(Length - ArrowLength, ArrowLength), TranslateDownArrowState(ScrollOrientation, current, Enabled));
        if (Enabled && ThumbLength < TrackLength)
        {
            var thumb = Part(ThumbPosition, ThumbLength);
            if (Vertical)
                MetroScrollBarRenderer.DrawVerticalThumb(g, thumb, TranslateThumbState(current, Enabled));
            else
                MetroScrollBarRenderer.DrawHorizontalThumb(g, thumb, TranslateThumbState(current, Enabled));
        }

        using (var pen = new Pen(MetroScrollBarRenderer.TrackBorderColor))
            g.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        base.OnPaint(e);
    }

    private MetroScrollBarState HitTest(Point point)
    {
        int at = Vertical ? point.Y : point.X;
        if (at < ArrowLength)
            return MetroScrollBarState.UpArrow;
        if (at >= Length - ArrowLength)
            return MetroScrollBarState.DownArrow;
        if (at >= ThumbPosition && at < ThumbPosition + ThumbLength)
            return MetroScrollBarState.Thumb;
        return MetroScrollBarState.Track;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (!Enabled || e.Button != MouseButtons.Left)
            return;

        var part = HitTest(e.Location);
        state = part | MetroScrollBarState.Down;
        repeatType = TranslateScroll(ScrollOrientation, state, ThumbPosition, e.Location, e.Button);
        if (part == MetroScrollBarState.Thumb)
        {
            dragOffset = (Vertical ? e.Y : e.X) - ThumbPosition;
        }
        else
        {
            Repeat();
            repeatTimer.Start();
        }

        Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if ((state & MetroScrollBarState.Down) != 0 && (state & MetroScrollBarState.Mask) == MetroScrollBarState.Thumb)
        {
            int room = TrackLength - ThumbLength;
            int at = (Vertical ? e.Y : e.X) - dragOffset - ArrowLength;
            int v = room <= 0 ? minimum : minimum + (int)((long)(MaxScrollValue - minimum) * Math.Max(0, Math.Min(room, at)) / room);
            RaiseScroll(ScrollEventType.ThumbTrack, v);
        }
        else if (state == MetroScrollBarState.None)
        {
            var part = HitTest(e.Location);
            if (part != hot)
            {
                hot = part;
                Invalidate();
            }
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        repeatTimer.Stop();
        if ((state & MetroScrollBarState.Mask) == MetroScrollBarState.Thumb)
            RaiseScroll(ScrollEventType.ThumbPosition, value);
        if (state != MetroScrollBarState.None)
            RaiseScroll(ScrollEventType.EndScroll, value);
        state = MetroScrollBarState.None;
        Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        hot = MetroScrollBarState.None;
        Invalidate();
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        Invalidate();
    }

    /// <summary>
    /// One step of a held arrow or track press; a track page stops once the thumb reaches the
    /// pointer.
    /// </summary>
    private void Repeat()
    {
        if ((state & MetroScrollBarState.Mask) == MetroScrollBarState.Track)
        {
            var point = PointToClient(MousePosition);
            int at = Vertical ? point.Y : point.X;
            if ((repeatType == ScrollEventType.LargeDecrement && at >= ThumbPosition)
                || (repeatType == ScrollEventType.LargeIncrement && at < ThumbPosition + ThumbLength))
                return;
        }

        switch (repeatType)
        {
            case ScrollEventType.SmallDecrement:
                RaiseScroll(repeatType, value - smallChange);
                break;
            case ScrollEventType.SmallIncrement:
                RaiseScroll(repeatType, value + smallChange);
                break;
            case ScrollEventType.LargeDecrement:
                RaiseScroll(repeatType, value - largeChange);
                break;
            case ScrollEventType.LargeIncrement:
                RaiseScroll(repeatType, value + largeChange);
                break;
        }
    }

    private void RaiseScroll(ScrollEventType type, int newValue)
    {
        int oldValue = value;
        newValue = Math.Max(minimum, Math.Min(MaxScrollValue, newValue));
        var args = new ScrollEventArgs(type, oldValue, newValue, Vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
        Scroll?.Invoke(this, args);
        Value = args.NewValue;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            repeatTimer.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// The scroll a press makes: the arrows step by SmallChange, the track pages towards the
    /// point, the thumb tracks.
    /// </summary>
    internal static ScrollEventType TranslateScroll(ScrollOrientation orientation, MetroScrollBarState state, int thumbPosition, Point point, MouseButtons buttons)
    {
        switch (state & MetroScrollBarState.Mask)
        {
            case MetroScrollBarState.UpArrow:
                return ScrollEventType.SmallDecrement;
            case MetroScrollBarState.DownArrow:
                return ScrollEventType.SmallIncrement;
            case MetroScrollBarState.Track:
                int at = orientation == ScrollOrientation.VerticalScroll ? point.Y : point.X;
                return at < thumbPosition ? ScrollEventType.LargeDecrement : ScrollEventType.LargeIncrement;
            default:
                return ScrollEventType.ThumbTrack;
        }
    }

    internal static ScrollBarArrowButtonState TranslateUpArrowState(ScrollOrientation orientation, MetroScrollBarState state, bool enabled)
    {
        bool vertical = orientation == ScrollOrientation.VerticalScroll;
        if (!enabled)
            return vertical ? ScrollBarArrowButtonState.UpDisabled : ScrollBarArrowButtonState.LeftDisabled;
        if ((state & MetroScrollBarState.Mask) == MetroScrollBarState.UpArrow)
        {
            if ((state & MetroScrollBarState.Down) != 0)
                return vertical ? ScrollBarArrowButtonState.UpPressed : ScrollBarArrowButtonState.LeftPressed;
            return vertical ? ScrollBarArrowButtonState.UpHot : ScrollBarArrowButtonState.LeftHot;
        }

        return vertical ? ScrollBarArrowButtonState.UpNormal : ScrollBarArrowButtonState.LeftNormal;
    }

    internal static ScrollBarArrowButtonState TranslateDownArrowState(ScrollOrientation orientation, MetroScrollBarState state, bool enabled)
    {
        bool vertical = orientation == ScrollOrientation.VerticalScroll;
        if (!enabled)
            return vertical ? ScrollBarArrowButtonState.DownDisabled : ScrollBarArrowButtonState.RightDisabled;
        if ((state & MetroScrollBarState.Mask) == MetroScrollBarState.DownArrow)
        {
            if ((state & MetroScrollBarState.Down) != 0)
                return vertical ? ScrollBarArrowButtonState.DownPressed : ScrollBarArrowButtonState.RightPressed;
            return vertical ? ScrollBarArrowButtonState.DownHot : ScrollBarArrowButtonState.RightHot;
        }

        return vertical ? ScrollBarArrowButtonState.DownNormal : ScrollBarArrowButtonState.RightNormal;
    }

    internal static ScrollBarState TranslateThumbState(MetroScrollBarState state, bool enabled)
    {
        if (!enabled)
            return ScrollBarState.Disabled;
        if ((state & MetroScrollBarState.Mask) == MetroScrollBarState.Thumb)
            return (state & MetroScrollBarState.Down) != 0 ? ScrollBarState.Pressed : ScrollBarState.Hot;
        return ScrollBarState.Normal;
    }
}
