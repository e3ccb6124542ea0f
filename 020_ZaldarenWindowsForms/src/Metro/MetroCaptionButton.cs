/*
 * Models one caption-bar button of a form (close, minimize, maximize, restore, dock or custom),
 * holding its bounds, visibility, enabled flag and interaction state, and paints it with GDI+.
 * Paint(Graphics) chooses an effective visual state from Enabled, the stored State and whether the
 * owning form is active. It hands that state to the protected virtual Paint overload, which calls
 * DrawSystemButton to draw an optional highlight and then a glyph centred in Bounds. Glyph and
 * highlight colours come from the ICaptionColors given to the constructor, which defaults to
 * MetroTheme.ColorTable. HitTestCode maps the style to a hit-test code, and State is internal, so
 * it is set from elsewhere in the assembly.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
///   Caption Button
/// </summary>
public class MetroCaptionButton
{
    /// <summary>
    /// Together with DefaultHeight this gives a default size of 29 by 22 pixels; callers can
    /// reposition the button through Bounds, Left or Top.
    /// </summary>
    private const int DefaultWidth = 29;
    private const int DefaultHeight = 22;
    private readonly Form form;
    private readonly MetroCaptionButtonStyle style;
    /// <summary>
    /// Read only by GlyphColor and HighlightColor, so it alone decides the button's colours.
    /// </summary>
    private readonly ICaptionColors captionColors;

    public MetroCaptionButton(Form form, MetroCaptionButtonStyle style, ICaptionColors captionColors)
    {
        this.form = form;
        this.style = style;
        this.captionColors = captionColors;

        // A new button starts at (0, 4) with the default size, so its owner must set a position
        // before it lines up with the others.
        Bounds = new(new Point(0, 4), new(DefaultWidth, DefaultHeight));

        Enabled = true;
        Visible = true;
    }

    public MetroCaptionButton(Form form, MetroCaptionButtonStyle style)
        : this(form, style, MetroTheme.ColorTable)
    {
    }

    public Rectangle Bounds { get; set; }

    public bool LeftAlign { get; set; }

    public bool HandCursor { get; set; }

    public HitTestCode HitTestCode
    {
        get
        {
            // A disabled button reports Caption, so a hit on it is treated like a hit on the title
            // bar rather than on a button.
            if (!Enabled)
            {
                return HitTestCode.Caption;
            }

            // Restore shares MaxButton with Maximize, Dock maps to Help and Custom to Reduce; any
            // other style yields NoWhere.
            return Style switch
            {
                MetroCaptionButtonStyle.Close => HitTestCode.Close,
                MetroCaptionButtonStyle.Maximize => HitTestCode.MaxButton,
                MetroCaptionButtonStyle.Minimize => HitTestCode.MinButton,
                MetroCaptionButtonStyle.Restore => HitTestCode.MaxButton,
                MetroCaptionButtonStyle.Dock => HitTestCode.Help,
                MetroCaptionButtonStyle.Custom => HitTestCode.Reduce,
                _ => HitTestCode.NoWhere,
            };
        }
    }

    public MetroCaptionButtonStyle Style => style;

    internal MetroCaptionButtonState State { get; set; } = MetroCaptionButtonState.Normal;

    /// <summary>
    /// Fills the whole button rectangle with one colour, because HighlightColor takes no state and
    /// hover and pressed look the same; subclasses can override this.
    /// </summary>
    protected virtual void DrawSystemButtonHighlight(Graphics graphics, Rectangle bounds)
    {
        using SolidBrush b = new(HighlightColor());
        graphics.FillRectangle(b, bounds);
    }

    private bool IsToolWindow => this.form.FormBorderStyle is FormBorderStyle.FixedToolWindow or FormBorderStyle.SizableToolWindow;

    /// <summary>
    /// Compares the static Form.ActiveForm with the owner, so this is false whenever another form
    /// is active or none of the application's forms is.
    /// </summary>
    private bool IsActive => Form.ActiveForm == this.form;

    protected IMetroColorTable ColorTable => MetroTheme.ColorTable;

    public bool Visible { get; set; }

    public bool Enabled { get; set; }

    public int Left
    {
        get => Bounds.X;
        set
        {
            // Rectangle is a struct, so the property value is copied, changed and assigned back;
            // changing Bounds.X through the property directly would not compile.
            Rectangle b = Bounds;
            b.X = value;
            Bounds = b;
        }
    }

    public int Top
    {
        get => Bounds.Y;
        set
        {
            Rectangle b = Bounds;
            b.Y = value;
            Bounds = b;
        }
    }

    /// <summary>
    /// Only Close and Dock have tooltips; every other style returns an empty string.
    /// </summary>
    public virtual string ToolTip =>
        Style switch
        {
            MetroCaptionButtonStyle.Close => Properties.Resources.CloseButtonTooltip,
            MetroCaptionButtonStyle.Dock => Properties.Resources.RedockToolTip,
            _ => string.Empty,
        };

    /// <summary>
    /// The base class has no command; subclasses may override this.
    /// </summary>
    public virtual ICommand CustomCommand => null;

    private void DrawGlyph(Graphics graphics, Rectangle bounds, MetroCaptionButtonState buttonState, MetroCaptionButtonStyle buttonStyle)
    {
        int centerX = bounds.Left + (bounds.Width / 2);
        // The vertical centre sits one pixel below the true middle. Example: the default bounds
        // (0, 4, 29, 22) give centerX = 0 + 14 = 14 and centerY = 4 + 11 + 1 = 16.
        int centerY = bounds.Top + (bounds.Height / 2) + 1;
        // Custom and any other style have no case here, so only the highlight, if any, is drawn.
        switch (buttonStyle)
        {
            case MetroCaptionButtonStyle.Minimize:
                this.DrawMinimizeGlyph(graphics, centerX, centerY, buttonState);
                break;
            case MetroCaptionButtonStyle.Maximize:
                this.DrawMaximizeGlyph(graphics, centerX, centerY, buttonState);
                break;
            case MetroCaptionButtonStyle.Restore:
                this.DrawRestoreGlyph(graphics, centerX, centerY, buttonState);
                break;
            case MetroCaptionButtonStyle.Dock:
                this.DrawDockGlyph(graphics, centerX, centerY, buttonState);
                break;
            case MetroCaptionButtonStyle.Close:
                this.DrawCloseGlyph(graphics, centerX, centerY, buttonState);
                break;
        }
    }

    private void DrawCloseGlyph(Graphics graphics, int x, int y, MetroCaptionButtonState buttonState)
    {
        Color color = GlyphColor(buttonState);
        using var p = new Pen(color);
        // Three adjacent diagonals in each direction form a thick X about nine pixels across
        // around the centre point.
        graphics.DrawLine(p, x - 4, y - 4, x + 4, y + 4);
        graphics.DrawLine(p, x - 3, y - 4, x + 4, y + 3);
        graphics.DrawLine(p, x - 3, y - 5, x + 5, y + 3);
        graphics.DrawLine(p, x + 4, y - 5, x - 4, y + 3);
        graphics.DrawLine(p, x + 4, y - 4, x - 3, y + 3);
        graphics.DrawLine(p, x + 5, y - 4, x - 3, y + 4);
    }

    private void DrawMaximizeGlyph(Graphics graphics, int x, int y, MetroCaptionButtonState buttonState)
    {
        Color color = GlyphColor(buttonState);
        using var p = new Pen(color);
        // DrawRectangle with a size of 9 covers pixels x-4 to x+5 and y-5 to y+4; the two lines
        // below thicken its top edge to three pixels.
        graphics.DrawRectangle(p, x - 4, y - 5, 9, 9);
        graphics.DrawLine(p, x - 4, y - 4, x + 5, y - 4);
        graphics.DrawLine(p, x - 4, y - 3, x + 5, y - 3);
    }

    private void DrawRestoreGlyph(Graphics graphics, int x, int y, MetroCaptionButtonState buttonState)
    {
        Color color = GlyphColor(buttonState);
        using var p = new Pen(color);
        // The front window outline runs from (x-4, y-2) to (x+3, y+4), and the line at y-1
        // thickens its top. The later lines draw the back window's two-pixel top edge at y-5 and
        // y-4, its sides at x-2 and x+5, and its bottom stub at y+1.
        graphics.DrawRectangle(p, x - 4, y - 2, 7, 6);
        graphics.DrawLine(p, x - 4, y - 1, x + 2, y - 1);
        graphics.DrawLine(p, x - 2, y - 5, x + 5, y - 5);
        graphics.DrawLine(p, x - 2, y - 4, x + 5, y - 4);
        graphics.DrawLine(p, x - 2, y - 2, x - 2, y - 5);
        graphics.DrawLine(p, x + 5, y - 5, x + 5, y + 1);
        graphics.DrawLine(p, x + 3, y + 1, x + 5, y + 1);
    }

    private void DrawDockGlyph(Graphics graphics, int x, int y, MetroCaptionButtonState buttonState)
    {
        Color color = GlyphColor(buttonState);
        // The dock icon is drawn by MetroRenderer into a 12 by 14 box centred on the glyph point.
        MetroRenderer.DrawDockIcon(graphics, new(x - 6, y - 7, 12, 14), color);
    }

    private void DrawMinimizeGlyph(Graphics graphics, int x, int y, MetroCaptionButtonState buttonState)
    {
        Color color = GlyphColor(buttonState);
        using var p = new Pen(color);
        // A two-pixel-thick bar at y+3 and y+4, below the centre.
        graphics.DrawLine(p, x - 4, y + 3, x + 4, y + 3);
        graphics.DrawLine(p, x - 4, y + 4, x + 4, y + 4);
    }

    private void DrawSystemButton(Graphics graphics, MetroCaptionButtonState buttonState, MetroCaptionButtonStyle buttonStyle, Rectangle bounds)
    {
        // Nothing at all is drawn when either side is 6 pixels or less.
        if (bounds.Width <= 6 || bounds.Height <= 6)
        {
            return;
        }

        // Tool windows never get a highlight; for them only the glyph colour changes with state.
        if (!this.IsToolWindow)
        {
            if (buttonState is MetroCaptionButtonState.Hover or MetroCaptionButtonState.Pressed)
            {
                this.DrawSystemButtonHighlight(graphics, bounds);
            }
        }

        this.DrawGlyph(graphics, bounds, buttonState, buttonStyle);
    }

    /// <summary>
    /// Subclasses get the effective state here; the base version always draws with the button's own
    /// Style and Bounds.
    /// </summary>
    protected virtual void Paint(Graphics g, MetroCaptionButtonState buttonState) => this.DrawSystemButton(g, buttonState, this.Style, this.Bounds);

    public void Paint(Graphics g)
    {
        if (this.Visible)
        {
            if (this.Enabled)
            {
                // Only the stored states Normal, Pressed and Hover draw anything here; any other
                // stored value leaves the button unpainted.
                switch (this.State)
                {
                    case MetroCaptionButtonState.Normal:
                        // On an inactive form the state becomes Inactive, which GlyphColor's
                        // default arm maps to the normal glyph colour.
                        this.Paint(g, this.IsActive ? MetroCaptionButtonState.Normal : MetroCaptionButtonState.Inactive);
                        break;
                    case MetroCaptionButtonState.Pressed:
                        this.Paint(g, MetroCaptionButtonState.Pressed);
                        break;
                    case MetroCaptionButtonState.Hover:
                        this.Paint(g, MetroCaptionButtonState.Hover);
                        break;
                }
            }
            else
            {
                // Disabled overrides whatever State holds.
                this.Paint(g, MetroCaptionButtonState.Disabled);
            }
        }
    }

    private Color GlyphColor(MetroCaptionButtonState buttonState)
    {
        // Inactive and Normal both fall to the default arm and share the normal glyph colour.
        return buttonState switch
        {
            MetroCaptionButtonState.Pressed => this.captionColors.CaptionGlyphPushedColor,
            MetroCaptionButtonState.Hover => this.captionColors.CaptionGlyphHoverColor,
            MetroCaptionButtonState.Disabled => this.captionColors.CaptionGlyphDisabledColor,
            _ => this.captionColors.CaptionGlyphNormalColor,
        };
    }

    private Color HighlightColor() => this.captionColors.CaptionButtonPushedColor;
}
