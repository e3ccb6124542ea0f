/*
 * Layer for math equation shapes that adds an Edit button to the shape's buttons. The button is
 * available only while the shape is selected and unlocked and the stage is not dragging. When it
 * is available, it widens the bounding box, reports its bounds, shows a hand cursor on hover and
 * is painted after the base handles. Otherwise its bounds are empty and nothing is drawn.
 */
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.MathEquations;

internal sealed class MathEquationLayer : VectorGraphicLayer
{
    public MathEquationLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

    protected override IEnumerable<ShapeButton> ShapeButtons => base.ShapeButtons.Append(ShapeButton.Edit);

    /// <summary>
    /// Also true when StageLayers is null, since the property pattern fails only for a non-null
    /// value that is dragging.
    /// </summary>
    private bool IsEditButtonAvailable => Selected && !Locked && StageLayers is not { IsDragging: true };

    protected override RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
    {
        RectangleF boundingBox = base.UnrotatedBoundingBox(zoomScaleFactor);

        if (!IsEditButtonAvailable)
        {
            return boundingBox;
        }

        var matrix = StageContext?.Matrix;
        // Uses the stage matrix scale when it is positive, and 1 when the context or matrix is
        // missing or the scale is not positive.
        float scale = matrix is { } && matrix.GetScale() > 0 ? matrix.GetScale() : 1f;

        // The union makes the bounding box cover the Edit button as well as the shape.
        return RectangleF.Union(boundingBox, ShapeEditButtonRenderer.GetBounds(GetDrawBounds(), scale));
    }

    protected override RectangleF GetScaledButtonBounds(
        ShapeButton button,
        RectangleF clipRect,
        Matrix? transformToClipRect,
        float scale = 1f)
    {
        if (button != ShapeButton.Edit)
        {
            return base.GetScaledButtonBounds(button, clipRect, transformToClipRect, scale);
        }

        // Empty bounds whenever the button is unavailable.
        return !IsEditButtonAvailable
            ? RectangleF.Empty
            : ShapeEditButtonRenderer.GetBounds(GetDrawBounds(), scale);
    }

    protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
    {
        // A hand only for a Move drag while the Edit button is hovered. All other cases use the
        // base cursor.
        return dragEdge == DragEdge.Move && HoverButton == ShapeButton.Edit
            ? Cursors.Hand
            : base.GetDragCursor(dragEdge, e);
    }

    protected override void OnPaintHandles(PaintLayerEventArgs e, RectangleF bounds, Matrix? m)
    {
        base.OnPaintHandles(e, bounds, m);
        // Painted after the base handles, so the button draws on top of them.
        PaintEditButton(e.Graphics, bounds);
    }

    private void PaintEditButton(Graphics graphics, RectangleF bounds)
    {
        if (!IsEditButtonAvailable)
        {
            return;
        }

        // Normalizing gives positive width and height for flipped bounds. Scale 1 is used here,
        // unlike the matrix scale used in UnrotatedBoundingBox.
        var normalized = bounds.NormalizeRectangle();
        ShapeEditButtonRenderer.Paint(graphics, ShapeEditButtonRenderer.GetBounds(normalized, 1f), HoverButton == ShapeButton.Edit);
    }
}
