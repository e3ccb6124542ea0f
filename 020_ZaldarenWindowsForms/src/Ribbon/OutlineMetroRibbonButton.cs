/*
 * Paints a ribbon button through OutlineMetroButtonRenderer by passing the button itself as the
 * renderer's control interface, so the renderer reads enabled, pressed and hot state, colors,
 * font, border and text flags back from it. Background and content share one drawing rectangle,
 * and the base highlight is left empty. Measuring asks the renderer for the text width and keeps
 * the current height.
 */
namespace Zaldaren.Windows.Forms.Ribbon;

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Metro;

/// <summary>
/// A template <see cref="Button"/> <see cref="RibbonButtonBase"/>.
/// </summary>
public class OutlineMetroRibbonButton : RibbonButton, IOutlineMetroButtonRendererControl
{
    /// <summary>
    /// Backing field for CustomFont; when it is null the renderer still gets the Font property,
    /// because the interface's Font returns Font.
    /// </summary>
    private Font _customFont;

    /// <summary>
    /// Gets or sets the custom font used by the button.
    /// </summary>
    public Font CustomFont
    {
        get { return this._customFont; }
        set
        {
            this._customFont = value;
            // Measure is invalidated before drawing so that the next paint uses a size computed
            // for the new font.
            this.InvalidateMeasure();
            this.InvalidateDrawing();
        }
    }

    int IOutlineMetroButtonRendererControl.BorderWidth => OutlineMetroButtonRenderer.DefaultBorderWidth;

    /// <inheritdoc />
    protected override WidgetEdges DefaultPadding => WidgetEdges.Empty;

    /// <inheritdoc />
    bool IOutlineMetroButtonRendererControl.ContentIgnoresBoundsX => false;

    /// <inheritdoc />
    ColorMatrix IOutlineMetroButtonRendererControl.DisabledImageColorMatrix => OutlineMetroButtonRenderer.DisabledImageColorMatrix;

    /// <inheritdoc />
    Color IOutlineMetroButtonRendererControl.ForeColor
    {
        get
        {
            // A disabled button ignores the ForeColor set in the constructor and reports the
            // renderer's disabled font color instead.
            if (!this.Enabled)
            {
                return MetroButtonRenderer.DefaultDisabledFontColor;
            }

            return this.ForeColor;
        }
    }

    /// <inheritdoc />
    bool IOutlineMetroButtonRendererControl.IsEnabled => this.Enabled;

    /// <inheritdoc />
    bool IOutlineMetroButtonRendererControl.IsPressed => this.Pushed;

    /// <inheritdoc />
    bool IOutlineMetroButtonRendererControl.IsHot => this.Hot;

    /// <inheritdoc />
    bool IOutlineMetroButtonRendererControl.UseBorder => true;

    /// <summary>
    /// Initializes a new instance of the <see cref="OutlineMetroRibbonButton"/> class.
    /// </summary>
    public OutlineMetroRibbonButton()
    {
        this.Font = MetroButtonRenderer.CreateFont();
        this.ForeColor = OutlineMetroButtonRenderer.DefaultFontColor;
        this.UseForeColor = true;
    }

    private Rectangle GetDrawingBounds()
    {
        var bounds = this.Bounds;
        // Only the height shrinks, by two pixels. For example, bounds of 0,0,80,40 become
        // 0,0,80,38, while X, Y and Width stay the same.
        bounds.Height = this.Bounds.Height - 2;

        return bounds;
    }

    /// <inheritdoc />
    protected override void DrawBackground(RenderingContext context)
    {
        OutlineMetroButtonRenderer.PaintBackground(context.Graphics, this.GetDrawingBounds(), this);
    }

    /// <inheritdoc />
    protected override void DrawForeground(RenderingContext context)
    {
        // Hot and pressed looks reach the renderer only through IsHot and IsPressed, since
        // DrawHighlight paints nothing.
        OutlineMetroButtonRenderer.PaintContent(context.Graphics, this.GetDrawingBounds(), this.Image, this);
    }

    /// <inheritdoc />
    protected override void DrawHighlight(RenderingContext context, Rectangle bounds, double highlightOpacity, double pushOpacity)
    {
        //Do Nothing
    }

    /// <inheritdoc />
    protected override Size MeasureCore(RenderingContext context)
    {
        // Both limits are int.MaxValue, so the text width is measured without wrapping. Measuring
        // changes the width alone, never the height.
        return new Size(OutlineMetroButtonRenderer.CalculateTextWidth(this, new Size(int.MaxValue, int.MaxValue)), this.Bounds.Height);
    }

    TextFormatFlags IOutlineMetroButtonRendererControl.CreateTextFormatFlags()
    {
        // With ellipsis, mnemonics, keyboard cues and wrapping all off, the text is drawn in full
        // on one centered line.
        var textOptions = new MetroRendererTextOptions
                          {
                              ShowEllipsis = false,
                              UseMnemonic = false,
                              ShowKeyboardCues = false,
                              WordWrap = false
                          };
        // The bool RightToLeft is mapped onto the Windows Forms enum that CreateTextFormatFlags
        // takes.
        return MetroRenderer.CreateTextFormatFlags(this.RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No,
                                                   ContentAlignment.MiddleCenter,
                                                   textOptions);
    }

    Brush IOutlineMetroButtonRendererControl.GetBorderBrush(System.Drawing.Drawing2D.GraphicsPath path)
    {
        return OutlineMetroButtonRenderer.GetDefaultBorderBrush(this);
    }

    Font IOutlineMetroButtonRendererControl.Font => Font;
}
