/*
 * A menu item for one soft-edge type that shows a rendered preview thumbnail and reports selection
 * to its owning effects popup. Its image is built once in the constructor and disposed with the
 * item. Becoming hot starts a live preview through the shared LivePreview calls, and losing hot
 * state hides it. Activating cancels any preview, then notifies the popup.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
using SoftEdgeTypeInfo = Zaldaren.Enums.SoftEdgeTypeInfo;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class SoftEdgeMenuItem : RibbonMenuItem
{
    private readonly ShapeEffectsRibbonPopup popup;
    private readonly SoftEdgeType type;

    public SoftEdgeMenuItem(ShapeEffectsRibbonPopup popup, SoftEdgeType type)
    {
        this.popup = popup;
        this.type = type;
        Text = SoftEdgeTypeInfo.GetDescription(type);
        Image = CreateBitmap();
    }

    protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
    {
        // The label always starts at x = 56, to the right of the image, whatever left edge was
        // passed in.
        bounds.X = 56;
        context.Renderer.DrawText(context, bounds, text, font, textFormat, state, color);
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        // The padding is subtracted from 134 by 48; for example, a padding of 4 on every side
        // gives 126 by 40.
        return new Size(134 - Padding.Horizontal, 48 - Padding.Vertical);
    }

    protected override void DrawForeground(RenderingContext context)
    {
        base.DrawForeground(context);
    }

    protected override bool OnActivate(ActivateEventArgs e)
    {
        // Any live preview is cancelled before the popup receives the selected type.
        Zaldaren.Design.UI.Ribbon.LivePreview.CancelLivePreview();
        popup.NotifySoftEdgeSelected(type);
        return base.OnActivate(e);
    }

    public SoftEdgeType Type => type;
    public ShapeEffectsRibbonPopup Popup => popup;

    private Bitmap CreateBitmap()
    {
        // Draws a 38 by 38 thumbnail: a white square inset by 2 pixels, then a gradient rounded
        // rectangle with an outline, and finally the soft-edge effect.
        var image = new Bitmap(38, 38, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

        using (var g = Graphics.FromImage(image))
        {
            g.FillRectangle(Brushes.White, new Rectangle(2, 2, image.Width - 4, image.Height - 4));
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var path = new GraphicsPath())
            {
                // Corner arcs are 8 by 8, a radius of 4. Right is 2 + (38 − 9 − 2) = 29 and bottom
                // is also 29, so the shape spans 2 to 37 on each axis.
                float cx = 4.0f;
                float cw = cx * 2f;
                float ch = cx * 2f;
                var x = 2f;
                float right = x + (image.Width - (cw + 1) - 2);
                var y = 2f;
                float bottom = y + (image.Height - (ch + 1) - 2);
                path.AddArc(right, y, cw, ch, -90, 90);
                path.AddArc(right, bottom, cw, ch, 0, 90);
                path.AddArc(x, bottom, cw, ch, 90, 90);
                path.AddArc(x, y, cw, ch, 180, 90);
                path.CloseAllFigures();

                using (var brush = new LinearBrush(path.GetBounds(), Color.FromArgb(254,254,255), Color.FromArgb(213, 228, 252), LinearGradientMode.ForwardDiagonal))
                {
                    g.FillPath(brush.Brush, path);

                    using (var pen = new Pen(Color.FromArgb(107, 142, 198)))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }

        // Starts from the type's spread. The six listed types replace it with a smaller thumbnail
        // radius; for example, Soft67Px draws with 20. Any other type keeps the spread.
        float softEdgeRadius = SoftEdgeAttribute.GetSoftEdge(type).Spread;
        switch (type)
        {
            case SoftEdgeType.Soft1Px:
                softEdgeRadius = 3;
                break;
            case SoftEdgeType.Soft3Px:
                softEdgeRadius = 5;
                break;
            case SoftEdgeType.Soft7Px:
                softEdgeRadius = 7;
                break;
            case SoftEdgeType.Soft13Px:
                softEdgeRadius = 10;
                break;
            case SoftEdgeType.Soft33Px:
                softEdgeRadius = 15;
                break;
            case SoftEdgeType.Soft67Px:
                softEdgeRadius = 20;
                break;
        }
        AppearancePainter.SoftEdgeImage(image, type, softEdgeRadius);

        return image;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            // Image is cleared before the bitmap is disposed, so the item never holds a disposed
            // image.
            var image = Image;
            if (image != null)
            {
                Image = null;
                image.Dispose();
            }
        }
    }

    protected override void OnHotChanged(HotStateChangeType changeType)
    {
        base.OnHotChanged(changeType);

        // While hot, a preview is shown unless the item is already checked and no preview is
        // running.
        if (Hot)
        {
            if (!Checked || Zaldaren.Design.UI.Ribbon.LivePreview.LivePreviewing)
            {
                // The incoming change type is replaced. A cursor inside the item's bounds counts
                // as mouse, otherwise as keyboard, and only mouse passes true.
                changeType = HotStateChangeType.MouseEnter;
                if (!Bounds.Contains(HostControl.PointToClient(Cursor.Position)))
                {
                    changeType = HotStateChangeType.Keyboard;
                }
                Zaldaren.Design.UI.Ribbon.LivePreview.ShowLivePreview(this, changeType == HotStateChangeType.MouseEnter);
            }
        }
        else
        {
            Zaldaren.Design.UI.Ribbon.LivePreview.HideLivePreview(this);
        }
    }
}
