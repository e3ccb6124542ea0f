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
/// Renderer for a rectangle with one adjustable top-right corner. The corner is stored as a
/// fraction of the shorter side and set by dragging a handle on the top edge; the single rounded
/// corner renderer derives from it.
/// </summary>
[Serializable]
public class SnipSingleCornerShapeRenderer :
    DrawingShapeRenderer,
    ISnipSingleCornerShapeRenderer
{
    public const string LocalName = "snipSingleCorner";

    private const int STATE_DRAGGINGCORNER = 1;

    /// <summary>
    /// 1/6 of the shorter side, as for the double-corner rectangles.
    /// </summary>
    private float corner = 1.0f / 6;

    private IUndoGroup? cornerhistory;

    protected override XName XName => LocalName;

    public SnipSingleCornerShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    public SnipSingleCornerShapeRenderer(SnipSingleCornerShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        corner = other.corner;
    }

    public SnipSingleCornerShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected SnipSingleCornerShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute("corner", corner));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        corner = (float)xelement.Attribute("corner");
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("corner", corner);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        return Zaldaren.Runtime.Serialization.Serialization.GetSingle(entry, c, "corner", ref corner);
    }

    protected override ShapeRendererRestoreState GetRestoreState()
    {
        return new SnipSingleCornerShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);
        if (rstate is SnipSingleCornerShapeRendererRestoreState state)
        {
            state.Corner = corner;
        }
    }

    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        if (rstate is SnipSingleCornerShapeRendererRestoreState state && state.Corner != corner)
        {
            MakeDirty(true);
        }
    }

    public override void Commit()
    {
        base.Commit();

        // The next corner edit starts a new undo step.
        cornerhistory = null;
    }

    /// <summary>
    /// At 0.5 the corner reaches the middle of the shorter side.
    /// </summary>
    protected virtual float GetMaximumRelativeCorner(RectangleF bounds)
    {
        return 0.5f;
    }

    public float Corner
    {
        get => GetCorner(Bounds);
        set
        {
            MathEx.Constrain(ref value, 0, GetMaximumRelativeCorner(Bounds));
            if (corner != value)
            {
                // The changes of one drag join one undo group until Commit.
                cornerhistory = BeginOrAppendToUndoGrouping(cornerhistory, Zaldaren.Design.Properties.Resources.ResizeObject);
                corner = value;
                // The corner now belongs to this shape and stops following the placeholder.
                VertexSet = true;
                MakeDirty(true);
            }
        }
    }

    public float GetCorner(RectangleF bounds)
    {
        float value = corner;

        // Until the corner is set, the placeholder's corner is used.
        if (!VertexSet && PlaceholderRenderer is SnipSingleCornerShapeRenderer placeholderRenderer)
        {
            value = placeholderRenderer.corner;
        }

        return Math.Min(value, GetMaximumRelativeCorner(bounds));
    }

    protected virtual float GetRelativeDimension(RectangleF bounds)
    {
        RectangleF r = bounds.NormalizeRectangle();
        return GetFlippedRelativeDimension(Math.Min(r.Width, r.Height), bounds);
    }

    /// <summary>
    /// A flipped shape negates the size, so a drag on it still gives a positive fraction.
    /// </summary>
    protected virtual float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        return bounds.Width < 0 ? -relativeDimension : relativeDimension;
    }

    protected virtual float GetCornerInPixels(RectangleF bounds)
    {
        return GetRelativeDimension(bounds) * GetCorner(bounds);
    }

    private PointF GetCornerCore(RectangleF bounds)
    {
        // The handle sits on the top edge, measured in from the right.
        return new PointF(bounds.Right - GetCornerInPixels(bounds), bounds.Top);
    }

    private Rectangle CornerRectangle
    {
        get
        {
            Point p = Point.Round(GetCornerCore(Layer.DrawLocation));
            return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
        }
    }

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return new[] { GetCornerCore(r) };
    }

    protected override bool HandleContains(int x, int y)
    {
        if (!CornerRectangle.Contains(x, y))
        {
            return false;
        }

        if (IsDraggingVertex)
        {
            SetState(STATE_DRAGGINGCORNER, true);
        }

        return true;
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (GetState(STATE_DRAGGINGCORNER))
        {
            Corner = (r.Right - p.X) / GetRelativeDimension(r);
        }
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        RectangleF r = bounds;

        // The size comes from the normalised bounds; the offsets take the sign of each side, so a
        // flipped shape snips the same visual corner.
        float cornerInPixels = GetCornerInPixels(r.NormalizeRectangle());
        float horizontalCorner = cornerInPixels;
        float verticalCorner = cornerInPixels;

        if (r.Width < 0)
        {
            horizontalCorner *= -1;
            r.Width--;
        }
        else
        {
            r.Width++;
        }

        if (r.Height < 0)
        {
            verticalCorner *= -1;
            r.Height--;
        }
        else
        {
            r.Height++;
        }

        if (cornerInPixels <= 0)
        {
            path.AddRectangle(r);
        }
        else
        {
            path.AddPolygon(new[]
            {
                new PointF(r.Right - horizontalCorner, r.Top),
                new PointF(r.Left, r.Top),
                new PointF(r.Left, r.Bottom),
                new PointF(r.Right, r.Bottom),
                new PointF(r.Right, r.Top + verticalCorner)
            });
        }

        path.CloseAllFigures();
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);
        FillAndOutlinePath(e, path, e.Bounds.NormalizeRectangle());
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    private sealed class SnipSingleCornerShapeRendererRestoreState : ShapeRendererRestoreState
    {
        public float Corner { get; set; }
    }
}
