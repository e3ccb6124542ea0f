/*
 * Keeps a callout tail vertex as fractions of the shape's bounds and exposes it as a draggable
 * handle. GetVertexCore maps those fractions onto a concrete rectangle, and the bounds, the handle
 * point and the hit square are all derived from it. A drag goes through HandleContains, which
 * raises the drag state, and then through SetHandlePos, which turns the pointer back into
 * fractions via the undo-aware Vertex setter.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

[Serializable]
public abstract class LegacyCalloutBaseShapeRenderer : DrawingShapeRenderer, ILegacyCalloutBaseShapeRenderer
{
    /// <summary>
    /// State bit that is on while the vertex handle is being dragged; SetHandlePos moves the vertex
    /// only while it is set.
    /// </summary>
    private const int StateDraggingVertex = 1;

    protected LegacyCalloutBaseShapeRenderer(IShape shape) : base(shape)
    {
    }

    protected LegacyCalloutBaseShapeRenderer(LegacyCalloutBaseShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        vertex = other.vertex;
    }

    protected LegacyCalloutBaseShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    #region Properties
    

    public PointF Vertex
    {
        get => GetVertex(Bounds);
        set
        {
            if (vertex == value)
                return;

            // The renderer is added to an undo group, and that group closes at the end of the
            // using statement, before vertex is assigned.
            using (var undoGroup = UndoManager?.BeginUndoGrouping(Properties.Resources.ResizeObject))
                undoGroup?.Add(this);
            vertex = value;
            MakeDirty(true);
        }
    }

    /// <summary>
    /// These are fractions of width and height, not pixels. A value above 1 puts the tail outside
    /// the box, as the default y of about 1.12 does.
    /// </summary>
    protected PointF vertex = new( .29896906f, 1.1230769f);

    /// <summary>
    /// The bounds argument is ignored because the stored value is already relative.
    /// </summary>
    public PointF GetVertex(RectangleF bounds)
    {
        return vertex;
    }

    protected PointF VertexCore => GetVertexCore(Layer.DrawLocation);

    public Rectangle VertexRectangle
    {
        get
        {
            var location = Point.Round(VertexCore);
            // A 12x12 square centred on the rounded vertex in draw coordinates, used for hit
            // testing and for the layer's box.
            return new Rectangle(location.X - 6, location.Y - 6, 12, 12);
        }
    }

    protected PointF GetVertexCore(RectangleF bounds)
    {
        var rect = bounds;
        var p = GetVertex(rect);
        // Example: bounds (0, 0, 97, 65) with the default fractions give (29, 73), which is below
        // the box.
        return new PointF(rect.Left + rect.Width * p.X, rect.Top + rect.Height * p.Y);
    }

    #endregion

    #region Methods

    #region XML Serialization
        
    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);

        xelement.Add(vertex.CreateXElement("v"));

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        vertex = xelement.Element("v").ToPointF();
    }

    #endregion

    #region BinarySerialization

    protected LegacyCalloutBaseShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("vertex", vertex);
    }

    #endregion

    /// <summary>
    /// Draws nothing; subclasses paint the shape.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
    }

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return new[]
        {
            GetVertexCore(r),
        };
    }

    protected override RectangleF GetBounds(RectangleF bounds)
    {
        var vertex = GetVertexCore(bounds);

        var vertexRect = new RectangleF(vertex.X, vertex.Y, 1, 1);
        return RectangleF.Union(bounds, vertexRect);
    }

    protected override bool HandleContains(int x, int y)
    {
        if (!VertexRectangle.Contains(x, y))
            return false;

        if (IsDraggingVertex)
            SetState(StateDraggingVertex, true);
        return true;
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (GetState(StateDraggingVertex))
            Vertex = new PointF((p.X - r.Left) / r.Width, (p.Y - r.Top) / r.Height);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // The vertex entry is read only when the base does not claim the entry.
        return base.SetObjectData(entry, c, context)
            || Serialization.GetPointF(entry, c, "vertex", ref vertex);
    }

    #endregion
}
