/*
 * Layer for a matching drag item. It paints through ControlPaint with normalized bounds, takes its
 * size handles from the shape's editable flag and, when selected, also selects the parent shape.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Zaldaren.Collections;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes.Controls;

public sealed class MatchingDDDragItemLayer : ButtonBaseLayer
{
    protected override void OnPaintSwf(PaintLayerEventArgs e)
    {
        RectangleF bounds = e.Bounds;
        bounds = ImagingHelper.NormalizeRectangle(bounds);
        ControlPaint.DrawMatchingDragItem(e.Graphics, bounds);
    }

    public MatchingDDDragItemLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
    public override Handles SizeHandles
    {
        get
        {
            // Editable items get frame and rotation handles, others only the center handle; the
            // value given to the setter does not change this result.
            if (((IMatchingDDDragItemShape)Shape).Editable)
                return Handles.Frame | Handles.Rotation;
            else
                return Handles.Center;
        }
        set { base.SizeHandles = value; }
    }

    protected override void SetSelectedCore(LayerSelectionEventArgs e)
    {
        base.SetSelectedCore(e);
        // Selecting the item selects its parent too, with SelectParent added to the reason.
        if (e.Select)
        {
            var parent = Shape.Parent;
            parent?.Select(e.Reason | ShapeSelectionReason.SelectParent);
        }
    }
}
