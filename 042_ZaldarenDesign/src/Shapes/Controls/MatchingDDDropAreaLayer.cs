/*
 * Layer for a matching drop area that mirrors the drag item layer. It paints through ControlPaint
 * with normalized bounds, takes its size handles from the shape's editable flag and selects the
 * parent whenever the area is selected.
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

public sealed class MatchingDDDropAreaLayer : ButtonBaseLayer
{
    protected override void OnPaintSwf(PaintLayerEventArgs e)
    {
        RectangleF bounds = e.Bounds;
        bounds = ImagingHelper.NormalizeRectangle(bounds);
        ControlPaint.DrawMatchingDropArea(e.Graphics, bounds);
    }

    public MatchingDDDropAreaLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
    public override Handles SizeHandles
    {
        get
        {
            // Editable areas get frame and rotation handles and others only the center handle,
            // whatever value was set.
            if (((IMatchingDDDropAreaShape)Shape).Editable)
                return Handles.Frame | Handles.Rotation;
            else
                return Handles.Center;
        }

        set { base.SizeHandles = value; }
    }
    protected override void SetSelectedCore(LayerSelectionEventArgs e)
    {
        base.SetSelectedCore(e);
        // Only selection, not deselection, is passed on to the parent.
        if (e.Select)
        {
            var parent = Shape.Parent;
            parent?.Select(e.Reason | ShapeSelectionReason.SelectParent);
        }
    }
}
