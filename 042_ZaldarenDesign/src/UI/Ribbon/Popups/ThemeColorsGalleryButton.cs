/*
 * A gallery row that previews one theme color set as eight small swatches, with the set's
 * localized description beside them. When selected, the row reports the set to the owning
 * ThemeColorsRibbonPopup. Its width follows that popup's gallery viewport, so the popup and its
 * gallery must exist before the row is measured. When the row is Current, it draws its own rounded
 * highlight behind the swatches because the default highlight is suppressed. The custom flag only
 * records where the set came from; the popup reads it to decide whether to show its edit and
 * delete items.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Drawing.Theme;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class ThemeColorsGalleryButton : RibbonGalleryButton
{
    private readonly IThemeColors colors;
    private readonly ThemeColorsRibbonPopup popup;
    private readonly bool custom;
    private void InitializeComponent()
    {
        ShowText = true;
        TextContentRelation = TextContentRelation.Beside;
    }
    protected override bool SupportsLivePreview => true;
    public bool Custom => custom;
    protected override void DrawCurrentHighlight(RenderingContext context)
    {
    }
    /// <summary>
    /// Width fills the gallery viewport minus one pixel and the horizontal padding; height is a
    /// fixed 22 minus the vertical padding. For example, a 182 pixel viewport with 4 pixels of
    /// horizontal padding gives a width of 177.
    /// </summary>
    protected override Size MeasureCore(RenderingContext context)
    {
        return new Size(popup.Gallery.ViewportSize.Width - 1 - Padding.Horizontal, 22 - Padding.Vertical);
    }

    /// <summary>
    /// The content area covers the swatch strip: eight swatches at a 13 pixel step end at 7*13+11 =
    /// 102 pixels, inside the 103 pixel width.
    /// </summary>
    protected override Size MeasureContent() => new Size(103, 22 - Padding.Vertical);

    /// <summary>
    /// Places an 11 pixel square centered vertically in rc and shifts it right by 13 pixels per
    /// index, so index 3 starts 39 pixels in. The one-pixel outline reaches one pixel past the
    /// fill, so adjacent squares are separated by a one-pixel gap.
    /// </summary>
    private static void DrawSquare(Graphics g, int index, Rectangle rc, Color color)
    {
        Rectangle rcSwatch = new Rectangle(rc.Left, rc.Top + (rc.Height - 11) / 2, 11, 11);
        rcSwatch.Offset(index * 13, 0);
        using (Brush b = new SolidBrush(color))
        {
            g.FillRectangle(b, rcSwatch);
        }
        using (Pen p = new Pen(Color.FromArgb(134, 134, 134)))
        {
            g.DrawRectangle(p, rcSwatch);
        }
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        Graphics g = context.Graphics;
        Rectangle squaresBounds = ContentBounds;
        // The highlight is a rounded outline with 2 pixel corners. It starts 2 pixels left of and
        // about 2 pixels above the swatch strip, and it spans 106 pixels wide and 15 pixels tall,
        // so the outlined strip of about 103 by 12 pixels sits inside it.
        if (this.Current)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            squaresBounds.Inflate(2, 2);
            const int cornerRadius = 2;
            const int cornerDiameter = cornerRadius * 2;
            const int shadowDiameter = cornerRadius * 2;
            int left = squaresBounds.Left;
            int right = left + (107 - (cornerDiameter + 1));
            const int shadowDepth = 2;
            int top = squaresBounds.Top + (squaresBounds.Height - 11) / 2 - shadowDepth;
            int bottom = top + (16 - (shadowDiameter + 1));
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(right, top, cornerDiameter, shadowDiameter, 270, 90); // top-right arc
                path.AddArc(right, bottom, cornerDiameter, cornerDiameter, 0, 90); // bottom-right arc
                path.AddArc(left, bottom, cornerDiameter, cornerDiameter, 90, 90); // bottom-left arc
                path.AddArc(left, top, cornerDiameter, cornerDiameter, 180, 90); // top-left arc

                path.CloseAllFigures();
                using (SolidBrush brush2 = new SolidBrush(Color.FromArgb(255, 227, 149)))
                {
                    g.FillPath(brush2, path);
                }

                using (Pen pen2 = new Pen(Color.FromArgb(242, 149, 54)))
                {
                    g.DrawPath(pen2, path);
                }
            }
        }

        // Resets the bounds because the highlight step inflated them; the swatches use the
        // original content rectangle.
        squaresBounds = ContentBounds;

        DrawSquare(g, 0, squaresBounds, colors.Dark2);
        DrawSquare(g, 1, squaresBounds, colors.Light2);
        DrawSquare(g, 2, squaresBounds, colors.Accent1);
        DrawSquare(g, 3, squaresBounds, colors.Accent2);
        DrawSquare(g, 4, squaresBounds, colors.Accent3);
        DrawSquare(g, 5, squaresBounds, colors.Accent4);
        DrawSquare(g, 6, squaresBounds, colors.Accent5);
        DrawSquare(g, 7, squaresBounds, colors.Accent6);
    }
    /// <summary>
    /// Replaces the incoming X and width so the text always starts at x = 122, right of the swatch
    /// area, and ends at the right edge inside the padding. The text is kept to one line and
    /// trimmed with an ellipsis when it is too long.
    /// </summary>
    protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
    {
        bounds.X = 122;
        bounds.Width = BoundsWithoutPadding.Right - bounds.X;

        textFormat.StringFormat.FormatFlags |= StringFormatFlags.NoWrap;
        textFormat.StringFormat.Trimming = StringTrimming.EllipsisCharacter;
        context.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        context.Renderer.DrawText(context, bounds, text, font, textFormat, state, color);
    }
    /// <summary>
    /// Selecting the row applies the set to matching slides through the popup, which raises
    /// ThemeColorsSelected and sends an analytics action, and then the base selection handling
    /// runs.
    /// </summary>
    protected override bool OnSelected(ActivateEventArgs e)
    {
        popup.NotifyThemeColorsSelected(colors, ThemeApplyTo.Matching);
        return base.OnSelected(e);
    }
    public IThemeColors Colors => colors;
    public ThemeColorsRibbonPopup Popup => popup;
    public override SuperToolTip ToolTip
    {
        get
        {
            SuperToolTip toolTip = base.ToolTip;
            if (toolTip is not null) return toolTip;
            toolTip = new SuperToolTip(Text);
            base.ToolTip = toolTip;
            return toolTip;
        }
        set => base.ToolTip = value;
    }

    /// <summary>
    /// The colors field must be assigned before Text is read, because Text comes from the Colors
    /// property; a null colors argument makes this constructor throw.
    /// </summary>
    public ThemeColorsGalleryButton(ThemeColorsRibbonPopup popup, IThemeColors colors, bool custom)
    {
        InitializeComponent();
        this.popup = popup;
        this.colors = colors;
        Text = Colors.LocalizedDescription;
        this.custom = custom;
    }
}
