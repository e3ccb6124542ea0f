using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.ComponentModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// A link of the start page: an image and a text that run the link's action when clicked or when
/// Enter or Space is pressed on it. A recent-project link carries its file name and shows the
/// progress of opening that file as a bar along its bottom edge; a section header carries its
/// expanded state.
/// </summary>
[ToolboxItem(false)]
public class StartPageLinkLabelPanel : Control
{
    /// <summary>The largest image a link shows; recent-project links reserve this much room.</summary>
    public static readonly Size MaxImageSize = new Size(32, 32);

    private const int ProgressBarHeight = 3;
    private const int DropDownArrowWidth = 12;

    private readonly StartPage owner;
    private Image? image;
    private Font? textFont;
    private int imageOffset = 4;
    private int textOffset = 4 + MaxImageSize.Width + 8;
    private bool isOutlined;
    private bool dropDown;
    private bool hover;
    private int openCount;
    private int progressCurrent;
    private int progressUpperBound;

    public StartPageLinkLabelPanel(StartPage owner, Action<StartPageLinkLabelPanel>? action)
    {
        this.owner = owner;
        Action = action;
        AutoSize = true;
        ForeColor = MetroTheme.ColorTable.StartPageLinkTextNormalColor;
        Cursor = Cursors.Hand;
        TabStop = true;
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw
            | ControlStyles.SupportsTransparentBackColor | ControlStyles.Selectable | ControlStyles.StandardClick, true);
        BackColor = Color.Transparent;
    }

    /// <summary>What the link does when it is activated; null for a link that does nothing.</summary>
    public Action<StartPageLinkLabelPanel>? Action { get; set; }

    /// <summary>The project file of a recent-project link.</summary>
    public string? FileName { get; set; }

    /// <summary>The expanded state of a section header; null for other links.</summary>
    public bool? IsExpanded { get; set; }

    public Image? Image
    {
        get => image;
        set
        {
            image = value;
            UpdateSize();
        }
    }

    /// <summary>The font of the text; the control's font when not set.</summary>
    public Font TextFont
    {
        get => textFont ?? Font;
        set
        {
            textFont = value;
            UpdateSize();
        }
    }

    /// <summary>The distance of the image from the left edge.</summary>
    public int ImageOffset
    {
        get => imageOffset;
        set
        {
            imageOffset = value;
            Invalidate();
        }
    }

    /// <summary>The distance of the text from the left edge.</summary>
    public int TextOffset
    {
        get => textOffset;
        set
        {
            textOffset = value;
            UpdateSize();
        }
    }

    /// <summary>True for a link drawn as a button, with an outline around it.</summary>
    public bool IsOutlined
    {
        get => isOutlined;
        set
        {
            isOutlined = value;
            Invalidate();
        }
    }

    /// <summary>True for a link that opens a menu: a small arrow follows its text.</summary>
    public bool DropDown
    {
        get => dropDown;
        set
        {
            dropDown = value;
            UpdateSize();
        }
    }

    /// <summary>True between <see cref="EnterOpen"/> and the matching <see cref="ExitOpen"/>.</summary>
    public bool IsOpening => openCount > 0;

    public void SetAccessibleName(string name)
    {
        AccessibleName = name;
    }

    /// <summary>Marks the link's file as being opened; may be called from any thread.</summary>
    public void EnterOpen()
    {
        Interlocked.Increment(ref openCount);
        InvalidateSafe();
    }

    public void ExitOpen()
    {
        if (Interlocked.Decrement(ref openCount) <= 0)
        {
            openCount = 0;
            progressCurrent = 0;
            progressUpperBound = 0;
        }

        InvalidateSafe();
    }

    /// <summary>Shows the progress of opening the link's file.</summary>
    public void ShowProgress(object? sender, ProgressEventArgs e)
    {
        if (e.IsSpecified(ProgressSpecified.UpperBound))
        {
            progressUpperBound = e.UpperBound;
        }

        if (e.IsSpecified(ProgressSpecified.Current))
        {
            progressCurrent = e.Current;
        }

        InvalidateSafe();
    }

    public void ResetProgressValue()
    {
        progressCurrent = 0;
        progressUpperBound = 0;
        InvalidateSafe();
    }

    /// <summary>Runs the link's action; the start page shows the progress of what it opens on this link.</summary>
    public void PerformClick()
    {
        if (Action == null)
        {
            return;
        }

        owner.FocusedLink = this;
        Action(this);
    }

    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);
        PerformClick();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space)
        {
            e.Handled = true;
            PerformClick();
        }
    }

    protected override bool IsInputKey(Keys keyData) => keyData == Keys.Enter || base.IsInputKey(keyData);

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        hover = true;
        Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        hover = false;
        Invalidate();
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        Invalidate();
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        UpdateSize();
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        UpdateSize();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        Rectangle bounds = ClientRectangle;

        if (hover || Focused)
        {
            using var highlight = new SolidBrush(MetroTheme.ColorTable.StartPageHighlightColor);
            g.FillRectangle(highlight, bounds);
        }

        if (isOutlined)
        {
            using var pen = new Pen(ForeColor);
            g.DrawRectangle(pen, new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1));
        }

        if (image != null)
        {
            Size size = new Size(Math.Min(image.Width, MaxImageSize.Width), Math.Min(image.Height, MaxImageSize.Height));
            g.DrawImage(image, new Rectangle(new Point(imageOffset, (bounds.Height - size.Height) / 2), size));
        }

        Rectangle textBounds = new Rectangle(textOffset, 0, Math.Max(0, bounds.Width - textOffset), bounds.Height);
        TextRenderer.DrawText(g, Text, TextFont, textBounds, ForeColor,
            TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);

        if (dropDown)
        {
            int textWidth = TextRenderer.MeasureText(Text ?? string.Empty, TextFont).Width;
            MetroRenderer.DrawDropDownArrow(g, new Point(textOffset + textWidth + 4, bounds.Height / 2 - 2), ForeColor, ArrowDirection.Down);
        }

        if (IsOpening && progressUpperBound > 0)
        {
            int width = (int)((long)bounds.Width * Math.Min(progressCurrent, progressUpperBound) / progressUpperBound);
            using var bar = new SolidBrush(ForeColor);
            g.FillRectangle(bar, new Rectangle(0, bounds.Bottom - ProgressBarHeight, width, ProgressBarHeight));
        }
    }

    private void UpdateSize()
    {
        if (AutoSize)
        {
            Size text = TextRenderer.MeasureText(Text ?? string.Empty, TextFont);
            int imageHeight = image == null ? 0 : Math.Min(image.Height, MaxImageSize.Height);
            Size = new Size(textOffset + text.Width + 4 + (dropDown ? DropDownArrowWidth : 0), Math.Max(text.Height, imageHeight) + 8);
        }

        Invalidate();
    }

    private void InvalidateSafe()
    {
        if (!IsHandleCreated || IsDisposed)
        {
            return;
        }

        if (InvokeRequired)
        {
            BeginInvoke(new MethodInvoker(Invalidate));
        }
        else
        {
            Invalidate();
        }
    }
}
