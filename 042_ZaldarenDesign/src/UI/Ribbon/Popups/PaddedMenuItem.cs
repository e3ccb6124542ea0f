/*
 * Draws a fixed-size menu entry with 15-pixel side padding and a highlight band when it is checked
 * or hot. When useCustomDrawing is set, it also lays out its own text and a vertically centered
 * image. The text is pushed right past the left padding and the image, while its right edge stays
 * in place. Refresh only raises Updating for any listeners.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
namespace Zaldaren.Design.UI.Ribbon.Popups;





public sealed class PaddedMenuItem : RibbonMenuItem
{
    private const int DefaultWidth = 176;
    private const int DefaultHeight = 44;
    private const int DefaultHorizontalPadding = 15;
    private const int DefaultVerticalPadding = 0;
    private readonly bool useCustomDrawing;

    internal event EventHandler Updating;

    /// <summary>
    /// MeasureCore subtracts the padding from these values, so with the defaults the measured
    /// content is 176 - 30 = 146 wide and 44 - 0 = 44 high.
    /// </summary>
    public int Width { get; set; } = DefaultWidth;
    public int Height { get; set; } = DefaultHeight;

    public PaddedMenuItem(Image image, string text, bool useCustomDrawing = false)
        : base(text)
    {
        this.useCustomDrawing = useCustomDrawing;
        Image = image;
        Padding = new(DefaultHorizontalPadding, DefaultVerticalPadding, DefaultHorizontalPadding, DefaultVerticalPadding);
    }

    /// <summary>
    /// The image and text are read from command once, here; a null command throws before Command is
    /// assigned.
    /// </summary>
    public PaddedMenuItem(Zaldaren.Windows.Forms.ICommand command, bool useCustomDrawing)
        : this(command.Image, command.Text, useCustomDrawing)
    {
        Command = command;
    }

    internal void Refresh()
    {
        Updating?.Invoke(this, EventArgs.Empty);
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        return new Size(Width - Padding.Horizontal, Height - Padding.Vertical);
    }

    protected override void
        DrawText(RenderingContext context,
        Rectangle bounds,
        string text,
        Font font,
        TextFormattingInformation textFormat,
        DrawState state,
        Color color)
    {
        // With a left padding of 15 and a 32-pixel image, usedWidth is 15 + 32 + 15 = 62; with no
        // image it is 15.
        var usedWidth = Padding.Left + (Image == null ? 0 : Image.Width + Padding.Left);
        // The shift moves X and is taken off Width, so the right edge stays fixed: if bounds.X is
        // 100 and the item starts at 50, X becomes 112 and Width shrinks by 12.
        var offet = bounds.X - (Bounds.X + usedWidth);
        bounds.X = Bounds.X + usedWidth;
        bounds.Width += offet;
        context.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        context.Renderer.DrawText(context, bounds, text, font, textFormat, state, color);
    }

    protected override void DrawBackground(RenderingContext context)
    {
        var availableRect = Bounds;

        // Shrinks the highlight by 2 pixels on each side and by 1 pixel at the top and bottom.
        availableRect.Inflate(-2, -1);

        // Checked takes precedence over Hot; an item that is neither checked (false or null) nor
        // hot gets no background.
        if (Checked is true)
        {
            context.Renderer.DrawStandaloneHighlight(context, availableRect, 0, 1, Enabled ? DrawState.Normal : DrawState.Disabled);
            return;
        }

        if (Hot)
        {
            context.Renderer.DrawStandaloneHighlight(context, availableRect, 1, 0, Enabled ? DrawState.Normal : DrawState.Disabled);
            return;
        }
    }

    protected override void DrawForeground(RenderingContext context)
    {
        if (!useCustomDrawing)
        {
            base.DrawForeground(context);
            return;
        }

        // The text is drawn with the Normal state; the Disabled flag is added afterwards and
        // applies only to the image.
        var state = DrawState.Normal;
        var textColor = UseForeColor ? ForeColor : context.Renderer.ColorTable.PopupText;

        DrawText(context, BoundsWithoutPadding, Text, Font, context.StandardNearsideText, state, textColor);

        if (!Enabled)
        {
            state |= DrawState.Disabled;
        }

        if (Image != null)
        {
            // Centers the image vertically at the left padding: in a 44-pixel-high item, a
            // 32-pixel image sits 22 - 16 = 6 pixels below the top.
            var rectangle = new Rectangle(Bounds.X + Padding.Left, Bounds.Y + (Bounds.Height / 2) - (Image.Height / 2), Image.Width, Image.Height);
            context.Renderer.DrawImage(context, rectangle, Image, state);
        }
    }
}
