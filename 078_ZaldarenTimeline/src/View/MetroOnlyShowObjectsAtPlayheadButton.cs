/*
 * Implements a 24×24 caption button that shows an eye image and draws its pressed state from a
 * command's Checked flag. The tool tip text and the custom command both come from the command
 * passed at construction. The static paint method draws a rounded background only while the button
 * is hovered or checked, then centers the image, so other code can paint the same look without an
 * instance.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Timeline.View;

/// <summary>
/// Caption button that toggles showing only the objects at the playhead.
/// </summary>
public sealed class MetroOnlyShowObjectsAtPlayheadButton : MetroCaptionButton {

    private const int DefaultSize = 24;
    private readonly ICommand command;

    /// <summary>
    /// Tool tip.
    /// </summary>
    public override string ToolTip => command.ToolTipTitle;

    /// <summary>
    /// Command executed by the button.
    /// </summary>
    public override ICommand CustomCommand => command;

    /// <summary>
    /// Ctor.
    /// </summary>
    public MetroOnlyShowObjectsAtPlayheadButton(Form form, ICommand command, MetroCaptionButtonStyle style) : base(form, style) {
        this.command = command;
        // Bounds is copied, resized and assigned back so that the base class keeps its location
        // and only the size changes.
        var bounds = Bounds;
        bounds.Size = new Size(DefaultSize, DefaultSize);
        Bounds = bounds;
    }

    /// <summary>
    /// Paints the button.
    /// </summary>
    public static void PaintOnlyShowObjectsAtPlayheadButton(Graphics g, Rectangle bounds, bool isChecked, bool isHovered) {
        // check "state", redraw the background
        if (isHovered || isChecked) {
            using GraphicsPath gp = DrawingHelper.GetRoundedPath(bounds, 2);
            using SolidBrush sb = new SolidBrush(isChecked ? MetroTheme.ColorTable.ToolButtonDownColor: MetroTheme.ColorTable.ToolButtonHoverColor);
            using Pen pen = new Pen(isHovered ? MetroTheme.ColorTable.ToolButtonBorderHoverColor : MetroTheme.ColorTable.ToolButtonDownColor);
            g.FillPath(sb, gp);
            g.DrawPath(pen, gp);
        }
        // draw eye image
        Image image = StockResources.GetSharedImage(StockImages._16X16_eye_redEye);
        // The image's top-left corner is the rounded center minus half its size. For example, a
        // center of (12,12) and a 16×16 image put the image at (4,4).
        Point ptLocation = Point.Round(ImagingHelper.CenterPt(bounds));
        g.DrawImage(image, new Point(ptLocation.X - image.Width / 2, ptLocation.Y - image.Height / 2));
    }


    /// <summary>
    /// Custom paint.
    /// </summary>
    protected override void Paint(System.Drawing.Graphics g, MetroCaptionButtonState buttonState) {
        // The base class paints first, so the background and eye image are drawn on top of its
        // output.
        base.Paint(g, buttonState);
        PaintOnlyShowObjectsAtPlayheadButton(g, Bounds, command.Checked, buttonState == MetroCaptionButtonState.Hover);
    }
}
