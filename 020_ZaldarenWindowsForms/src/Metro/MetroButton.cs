using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// The Metro push button: a rounded, flat filled shape with a border, an optional image left of
/// the text and an optional drop arrow. The colours come from <see cref="MetroTheme.ColorTable"/>
/// and follow the state (disabled, down or pressed, hover, default button).
/// </summary>
public class MetroButton : BaseButton
{
    private const int ImageGap = 6;
    private const int DropArrowWidth = 14;

    private bool showDropArrow;
    private bool wordWrap;
    private ArrowDirection arrowDirection = ArrowDirection.Down;

    public MetroButton()
    {
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        FlatStyle = FlatStyle.Flat;
        FlatAppearance.BorderSize = 1;
        base.Font = CreateFont();
        ForeColor = ColorTable.ButtonTextColor;
        BackColor = Color.Transparent;
    }

    protected IMetroColorTable ColorTable => MetroTheme.ColorTable;

    /// <summary>Whether the mouse is over the button.</summary>
    protected bool MouseIsOver => IsMouseInControl;

    /// <summary>Whether the left mouse button is held on the button.</summary>
    protected bool MouseIsDown => IsMouseDown;

    /// <summary>Whether the left mouse button is held with the mouse over the button.</summary>
    protected bool MouseIsPressed => MouseIsOver && MouseIsDown;

    protected override Size DefaultSize => new Size(90, 30);

    /// <summary>Another name of <see cref="BaseButton.Tooltip"/>.</summary>
    [DefaultValue(null)]
    public string ToolTip
    {
        get => Tooltip;
        set => Tooltip = value;
    }

    /// <summary>Whether a small arrow is drawn at the right, as on buttons that open a menu.</summary>
    [DefaultValue(false)]
    public bool ShowDropArrow
    {
        get => showDropArrow;
        set
        {
            showDropArrow = value;
            Invalidate();
        }
    }

    /// <summary>Where the drop arrow points: down, or up (as a collapse button of an open panel).</summary>
    [DefaultValue(ArrowDirection.Down)]
    public ArrowDirection ArrowDirection
    {
        get => arrowDirection;
        set
        {
            arrowDirection = value;
            Invalidate();
        }
    }

    /// <summary>Whether the text wraps onto more lines.</summary>
    [DefaultValue(false)]
    public bool WordWrap
    {
        get => wordWrap;
        set
        {
            wordWrap = value;
            Invalidate();
        }
    }

    /// <summary>Room kept right of the drop arrow, in pixels.</summary>
    [DefaultValue(0)]
    public int DropArrowRightMargin { get; set; }

    public virtual Color DropArrowColor => Enabled ? ForeColor : ColorTable.WindowDisabledTextColor;

    protected virtual Color FillColor
    {
        get
        {
            bool isDefault = IsDefault;
            if (!Enabled)
                return isDefault ? ColorTable.ButtonDefaultDisabledColor : ColorTable.ButtonNormalDisabledColor;
            if (Down || MouseIsPressed)
                return isDefault ? ColorTable.ButtonDefaultDownColor : ColorTable.ButtonNormalDownColor;
            if (MouseIsOver)
                return isDefault ? ColorTable.ButtonDefaultHoverColor : ColorTable.ButtonNormalHoverColor;
            return isDefault ? ColorTable.ButtonDefaultColor : ColorTable.ButtonNormalColor;
        }
    }

    protected virtual Color BorderColor
    {
        get
        {
            if (!Enabled)
                return ColorTable.ButtonNormalDisabledBorderColor;
            if (Down || MouseIsPressed)
                return ColorTable.ButtonNormalDownBorderColor;
            if (Focused)
                return IsDefault ? ColorTable.ButtonDefaultFocusedBorderColor : ColorTable.ButtonNormalFocusedBorderColor;
            if (MouseIsOver)
                return ColorTable.ButtonNormalHoverBorderColor;
            return ColorTable.ButtonNormalBorderColor;
        }
    }

    protected virtual Font CreateFont() => MetroButtonRenderer.CreateFont();

    /// <summary>True where the button draws its own border (as the theme's defaults say).</summary>
    protected virtual bool CustomBorderDrawing => MetroTheme.MetroButtonDrawingDefaults.CustomBorderDrawing;

    protected virtual GraphicsPath CreatePath(Rectangle bounds) => MetroButtonRenderer.CreatePath(bounds);

    protected virtual GraphicsPath CreateBorderPath(Rectangle bounds)
    {
        bounds.Width--;
        bounds.Height--;
        return MetroButtonRenderer.CreatePath(bounds);
    }

    /// <summary>Shrinks the bounds the background fills; by default one pixel inside the border.</summary>
    protected virtual void AdjustBoundsForBackground(ref Rectangle bounds)
    {
        bounds.Inflate(-1, -1);
    }

    protected TextFormatFlags CreateTextFormatFlags()
    {
        TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix;
        flags |= WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
        if (RightToLeft == RightToLeft.Yes)
            flags |= TextFormatFlags.RightToLeft;
        return flags;
    }

    /// <summary>The size of the text laid out in <paramref name="bounds"/>.</summary>
    protected SizeF MeasureText(Graphics g, Rectangle bounds) =>
        TextRenderer.MeasureText(g, Text ?? string.Empty, Font, bounds.Size, CreateTextFormatFlags());

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        Rectangle bounds = ClientRectangle;
        if (Parent != null)
        {
            using (var brush = new SolidBrush(Parent.BackColor))
                g.FillRectangle(brush, bounds);
        }

        PaintBackground(g, bounds);
        PaintImage(g, bounds);
        PaintText(g, GetTextRectangle(g, ContentBounds(bounds)));
        if (ShowDropArrow)
            PaintDropArrow(g, bounds);
    }

    protected virtual void PaintBackground(Graphics graphics, Rectangle bounds)
    {
        Rectangle fillBounds = bounds;
        AdjustBoundsForBackground(ref fillBounds);
        using (var brush = new SolidBrush(FillColor))
        using (GraphicsPath path = CreatePath(fillBounds))
            graphics.FillPath(brush, path);

        if (FlatAppearance.BorderSize > 0)
        {
            SmoothingMode mode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath borderPath = CreateBorderPath(bounds))
                PaintBorder(graphics, borderPath);
            graphics.SmoothingMode = mode;
        }
    }

    protected virtual void PaintBorder(Graphics graphics, GraphicsPath path)
    {
        int width = Focused ? MetroTheme.MetroButtonDrawingDefaults.FocusedBorderWidth : MetroTheme.MetroButtonDrawingDefaults.NormalBorderWidth;
        using (var pen = new Pen(BorderColor, width))
            graphics.DrawPath(pen, path);
    }

    protected virtual void PaintImage(Graphics graphics, Rectangle bounds)
    {
        if (Image != null)
            PaintImage(graphics, bounds, Image);
    }

    protected virtual void PaintImage(Graphics graphics, Rectangle bounds, Image image)
    {
        Rectangle imageBounds = GetImageRectangle(graphics, ContentBounds(bounds), image.Width, image.Height);
        if (imageBounds.IsEmpty)
            return;
        if (Enabled)
            graphics.DrawImage(image, imageBounds);
        else
            ControlPaint.DrawImageDisabled(graphics, image, imageBounds.X, imageBounds.Y, FillColor);
    }

    protected virtual void PaintText(Graphics graphics, Rectangle bounds)
    {
        if (string.IsNullOrEmpty(Text))
            return;
        Color color = Enabled ? ForeColor : MetroButtonRenderer.DefaultDisabledFontColor;
        TextRenderer.DrawText(graphics, Text, Font, bounds, color, CreateTextFormatFlags());
    }

    /// <summary>The image sits left of the text; without text it is centred.</summary>
    protected virtual Rectangle GetImageRectangle(Graphics g, Rectangle bounds, int imageWidth, int imageHeight)
    {
        if (imageWidth <= 0 && imageHeight <= 0)
            return Rectangle.Empty;
        int top = bounds.Top + (bounds.Height - imageHeight) / 2;
        if (string.IsNullOrEmpty(Text))
            return new Rectangle(bounds.Left + (bounds.Width - imageWidth) / 2, top, imageWidth, imageHeight);
        int groupWidth = imageWidth + ImageGap + (int)Math.Ceiling(MeasureText(g, bounds).Width);
        int left = Math.Max(bounds.Left, bounds.Left + (bounds.Width - groupWidth) / 2);
        return new Rectangle(left, top, imageWidth, imageHeight);
    }

    /// <summary>The top at which an item of the given height sits centred in the client area.</summary>
    protected int centerY(int height) => ClientRectangle.Top + (ClientRectangle.Height - height) / 2;

    /// <summary>The text takes the room right of the image.</summary>
    protected virtual Rectangle GetTextRectangle(Graphics g, Rectangle defaultBounds)
    {
        if (Image == null)
            return defaultBounds;
        Rectangle imageBounds = GetImageRectangle(g, defaultBounds, Image.Width, Image.Height);
        int left = imageBounds.Right + ImageGap;
        return new Rectangle(left, defaultBounds.Top, Math.Max(0, defaultBounds.Right - left), defaultBounds.Height);
    }

    private Rectangle ContentBounds(Rectangle bounds)
    {
        bounds.Inflate(-Padding.Horizontal / 2 - 2, -Padding.Vertical / 2);
        if (ShowDropArrow)
            bounds.Width -= DropArrowWidth + DropArrowRightMargin;
        return bounds;
    }

    private void PaintDropArrow(Graphics g, Rectangle bounds)
    {
        int x = bounds.Right - DropArrowWidth - DropArrowRightMargin + 2;
        int y = bounds.Top + bounds.Height / 2 - 2;
        using (var brush = new SolidBrush(DropArrowColor))
        {
            if (ArrowDirection == ArrowDirection.Up)
            {
                // The same rows, widest at the bottom.
                g.FillRectangle(brush, x + 3, y, 1, 1);
                g.FillRectangle(brush, x + 2, y + 1, 3, 1);
                g.FillRectangle(brush, x + 1, y + 2, 5, 1);
                g.FillRectangle(brush, x, y + 3, 7, 1);
                return;
            }

            g.FillRectangle(brush, x, y, 7, 1);
            g.FillRectangle(brush, x + 1, y + 1, 5, 1);
            g.FillRectangle(brush, x + 2, y + 2, 3, 1);
            g.FillRectangle(brush, x + 3, y + 3, 1, 1);
        }
    }
}
