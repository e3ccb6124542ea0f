/*
 * Base for drawing shapes with one draggable adjustment handle that sets an offset, stored as a
 * fraction of the shape's smaller side. Subclasses supply the largest allowed fraction, the handle
 * position and the flip handling of that side. The Offset setter clamps the value, groups
 * successive changes into one undo step until Commit, sets VertexSet and marks the shape dirty.
 * Until VertexSet is true, reads use the placeholder's offset when its renderer is also an offset
 * renderer. A private state bit, set during hit-testing of a vertex drag, gates SetHandlePos.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple;

[Serializable]
public abstract class OffsetDrawingShapeRenderer : DrawingShapeRenderer, IOffsetDrawingShapeRenderer
{
    /// <summary>
    /// Set by HandleContains during a vertex drag and read by SetHandlePos.
    /// </summary>
    private const int STATE_DRAGGINGOFFSET = 1;

    /// <summary>
    /// Reused by successive Offset changes so a whole drag undoes as one step; Commit clears it so
    /// the next change opens a new group.
    /// </summary>
    private Undo.IUndoGroup offsethistory;

    /// <summary>
    /// A fraction rather than pixels; GetOffsetInPixels multiplies it by the relative dimension.
    /// </summary>
    protected float offset;

    protected abstract float GetMaximumRelativeOffset(RectangleF bounds);

    protected virtual float DefaultOffset
    {
        get { return 0.25f; }
    }

    protected OffsetDrawingShapeRenderer(IShape shape)
        : base(shape)
    {
        // The starting value comes from DefaultOffset, which is 0.25 unless a subclass overrides
        // it.
        offset = DefaultOffset;
    }

    protected OffsetDrawingShapeRenderer(OffsetDrawingShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        offset = other.offset;
    }

    protected virtual float MinimumRelativeOffset
    {
        get { return 0f; }
    }

    public override void Commit()
    {
        base.Commit();
        offsethistory = null;
    }

    public float Offset
    {
        get { return GetOffset(Bounds); }
        set
        {
            // E.g. with a maximum of 0.5, a value of 0.8 is stored as 0.5; an unchanged value
            // opens no undo group and leaves VertexSet alone.
            float g = GetMaximumRelativeOffset(Bounds);
            MathEx.Constrain(ref value, MinimumRelativeOffset, g);
            if (offset != value)
            {
                offsethistory = BeginOrAppendToUndoGrouping(offsethistory,Properties.Resources.ResizeObject, null);
                offset = value;
                VertexSet = true;
                MakeDirty(true);
            }
        }
    }

    public float GetOffset(RectangleF bounds)
    {
        var g = GetMaximumRelativeOffset(bounds);
        var d = offset;
        // Until the vertex is set, the placeholder's offset is used; either way the result is
        // capped, e.g. 0.4 with a maximum of 0.3 returns 0.3.
        if (!VertexSet)
        {
            var r = PlaceholderRenderer;
            var or = r as OffsetDrawingShapeRenderer;
            if (or != null)
            {
                d = or.offset;
            }
        }
        return Math.Min(d, g);
    }
    protected abstract float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds);

    protected virtual float GetRelativeDimension(RectangleF bounds)
    {
        var n = bounds.NormalizeRectangle();
        // Takes the smaller side of the normalized bounds, then lets the subclass adjust it for
        // flipping.
        float d = Math.Min(n.Width, n.Height);
        d = GetFlippedRelativeDimension(d, bounds);
        return d;
    }

    /// <summary>
    /// The handle is located from the layer's DrawLocation, the same space the hit test uses.
    /// </summary>
    private PointF OffsetCore => GetOffsetCore(Layer.DrawLocation);

    protected virtual float GetOffsetInPixels(RectangleF bounds)
    {
        return GetRelativeDimension(bounds) * GetOffset(bounds);
    }

    private Rectangle OffsetRectangle
    {
        get
        {
            // mouse isn't precise, so get some proximity range
            var delta = 6;
            var l = Point.Round(OffsetCore);
            return new Rectangle(l.X - delta, l.Y - delta, 2 * delta, 2 * delta);
        }
    }

    protected abstract PointF GetOffsetCore(RectangleF bounds);

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return [GetOffsetCore(r)];
    }

    protected override bool HandleContains(int x, int y)
    {
        var b = OffsetRectangle.Contains(x, y);
        if (b)
        {
            // A hit counts even without a drag; the state bit is only set while a vertex is being
            // dragged.
            if (IsDraggingVertex)
            {
                SetState(STATE_DRAGGINGOFFSET, b);
            }
            return true;
        }
        return false;
    }

    protected virtual float GetOffsetFromHandlePos(RectangleF r, PointF p)
    {
        // By default, vertical distance from the top becomes a fraction, e.g. Y 30, top 10 and a
        // relative dimension of 80 give 0.25, which the setter then clamps.
        return (p.Y - r.Top) / GetRelativeDimension(r);
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        // Moves are ignored unless the drag started on the offset handle.
        if (GetState(STATE_DRAGGINGOFFSET))
        {
            Offset = GetOffsetFromHandlePos(r, p);
        }
    }

    protected OffsetDrawingShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {

    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element.Add(new XAttribute("offset", offset));
        return element;
    }
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Unlike vertexSet, this attribute is read without a presence check, and the float cast
        // throws when it is missing.
        offset = (float)xelement.Attribute("offset");
    }

    protected OffsetDrawingShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {

    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue("offset", offset);
    }

    protected override ShapeRendererRestoreState GetRestoreState()
    {
        return new OffsetDrawingShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);
        var ws = rstate as OffsetDrawingShapeRendererRestoreState;
        if (ws != null)
        {
            // Stores the offset so OnRestored can tell whether it changed.
            ws.Offset = offset;
        }
    }

    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        var ws = rstate as OffsetDrawingShapeRendererRestoreState;
        // The shape is marked dirty only when the saved offset differs from the current one.
        if (ws != null && ws.Offset != offset)
        {
            MakeDirty(true);
        }
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Base entries come first; "offset" is read as a single-precision float.
        return base.SetObjectData(entry, c, context) ||
                Serialization.GetSingle(entry, c, "offset", ref offset);
    }

    private sealed class OffsetDrawingShapeRendererRestoreState : ShapeRendererRestoreState
    {
        public float Offset { get; set; }
    }
}
