using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// Renderer for a rectangle with all four corners rounded by one radius, stored as a fraction of
/// the shorter side and set by dragging a handle on the top edge.
/// </summary>
[Serializable]
public sealed class RoundedRectangleShapeRenderer :
    DrawingShapeRenderer,
    IRoundedRectangleShapeRenderer
{
    public const string LocalName = "roundRect";

    private const int STATE_DRAGGINGRADIUS = 1;

    /// <summary>
    /// 1/6 of the shorter side, the rounded rectangle's default corners.
    /// </summary>
    private float radius = 1.0f / 6;

    private IUndoGroup? radiushistory;

    protected override XName XName => LocalName;

    public RoundedRectangleShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    public RoundedRectangleShapeRenderer(RoundedRectangleShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        radius = other.radius;
    }

    public RoundedRectangleShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private RoundedRectangleShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute("radius", radius));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        radius = (float)xelement.Attribute("radius");
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("radius", radius);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        return Zaldaren.Runtime.Serialization.Serialization.GetSingle(entry, c, "radius", ref radius);
    }

    protected override ShapeRendererRestoreState GetRestoreState()
    {
        return new RoundedRectangleShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);
        if (rstate is RoundedRectangleShapeRendererRestoreState state)
        {
            state.Radius = radius;
        }
    }

    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        if (rstate is RoundedRectangleShapeRendererRestoreState state && state.Radius != radius)
        {
            MakeDirty(true);
        }
    }

    public override void Commit()
    {
        base.Commit();

        // The next radius edit starts a new undo step.
        radiushistory = null;
    }

    /// <summary>
    /// At 0.5 opposite arcs meet.
    /// </summary>
    private static float GetMaximumRelativeRadius(RectangleF bounds)
    {
        return 0.5f;
    }

    public float Radius
    {
        get => GetRadius(Bounds);
        set
        {
            // Before the shape is sized the value is kept as given; GetRadius clamps it later.
            if (!Bounds.IsEmpty)
            {
                MathEx.Constrain(ref value, 0.0f, GetMaximumRelativeRadius(Bounds));
            }

            if (radius != value)
            {
                radiushistory = BeginOrAppendToUndoGrouping(radiushistory, Zaldaren.Design.Properties.Resources.ResizeObject);
                radius = value;
                // The radius now belongs to this shape and stops following the placeholder.
                VertexSet = true;
                MakeDirty(true);
            }
        }
    }

    public float GetRadius(RectangleF bounds)
    {
        float value = radius;

        // Until the radius is set, the placeholder's radius is used.
        if (!VertexSet && PlaceholderRenderer is RoundedRectangleShapeRenderer placeholderRenderer)
        {
            value = placeholderRenderer.radius;
        }

        return Math.Min(value, GetMaximumRelativeRadius(bounds));
    }

    private static float GetRelativeDimension(RectangleF bounds)
    {
        RectangleF r = bounds.NormalizeRectangle();
        float dimension = Math.Min(r.Width, r.Height);

        // A flipped shape negates the size, so a drag on it still gives a positive fraction.
        return bounds.Width < 0 ? -dimension : dimension;
    }

    private float GetRadiusInPixels(RectangleF bounds)
    {
        return GetRelativeDimension(bounds) * GetRadius(bounds);
    }

    private PointF GetRadiusCore(RectangleF bounds)
    {
        // The handle sits on the top edge, radius pixels right of the left edge.
        return new PointF(bounds.Left + GetRadiusInPixels(bounds), bounds.Top);
    }

    private Rectangle RadiusRectangle
    {
        get
        {
            Point p = Point.Round(GetRadiusCore(Layer.DrawLocation));
            return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
        }
    }

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return new[] { GetRadiusCore(r) };
    }

    protected override bool HandleContains(int x, int y)
    {
        if (!RadiusRectangle.Contains(x, y))
        {
            return false;
        }

        if (IsDraggingVertex)
        {
            SetState(STATE_DRAGGINGRADIUS, true);
        }

        return true;
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (GetState(STATE_DRAGGINGRADIUS))
        {
            Radius = (p.X - r.Left) / GetRelativeDimension(r);
        }
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var r = bounds.NormalizeRectangle();
        using GraphicsPath roundedPath = r.CreateRoundedRectanglePath(GetRadiusInPixels(r));

        // An empty rounded path adds no empty figure.
        if (roundedPath.PointCount > 0)
        {
            path.AddPath(roundedPath, true);
        }
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        var r = e.Bounds.NormalizeRectangle();
        AddToPath(path, r);
        FillAndOutlinePath(e, path, r);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    private sealed class RoundedRectangleShapeRendererRestoreState : ShapeRendererRestoreState
    {
        public float Radius { get; set; }
    }
}
