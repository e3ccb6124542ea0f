/*
 * Draws a rectangle with concave quarter-circle corners whose radius is a fraction of the shorter
 * side, with one draggable handle on the top edge to change it. The fraction is clamped on set and
 * falls back to the placeholder renderer's value until set explicitly. Changes are grouped into
 * undo steps until Commit. The value is saved for binary serialization, XML and restore points.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using Serilog;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable()]
public sealed class PlaqueShapeRenderer : DrawingShapeRenderer, IPlaqueShapeRenderer
{
    /// <summary>
    /// State bit set only when a vertex drag lands on the width handle; SetHandlePos ignores moves
    /// without it.
    /// </summary>
    const int STATE_DRAGGINGPLAQUEWIDTH = 1;
    public const string LocalName = "plaque";

    /// <summary>
    /// Corner radius as a fraction of the shorter side of the bounds, kept between 0 and 0.5 by the
    /// setter.
    /// </summary>
    private float plaquewidth = 1f / 6; 

    protected override XName XName
    {
        get { return LocalName; } // keep informal formatting of tag name
    }

    #region Constructors

    public PlaqueShapeRenderer(IShape shape) : base(shape)
    { }

    public PlaqueShapeRenderer(PlaqueShapeRenderer other, 
        CopyOptions copyOptions) : base(other, copyOptions)
    {
        plaquewidth = other.plaquewidth;
    }

    public PlaqueShapeRenderer(XElement xelement, 
        IXContext context) : base(xelement, context)
    { }

    #endregion

    #region Plaque Width
    private float GetMaximumRelativeWidth(RectangleF bounds)
    {
        // At 0.5 the corner arcs span the whole shorter side, so opposite concave corners meet.
        return 0.5f;
    }

    /// <summary>
    /// Undo group returned by BeginOrAppendToUndoGrouping and passed back on each later change;
    /// Commit clears it so the next change starts a new group.
    /// </summary>
    private IUndoGroup plaquewidthhistory;

    public override void Commit()
    {
        base.Commit();
        plaquewidthhistory = null;
    }

    public float PlaqueWidth
    {
        get { return GetPlaqueWidth(Bounds); }
        set 
        {
            // Clamping runs before the comparison, so out-of-range values are stored at the limit
            // and an unchanged value records no undo.
            float max = GetMaximumRelativeWidth(Bounds);
            MathEx.Constrain(ref value, 0, max);
            if (plaquewidth != value)
            {
                plaquewidthhistory = BeginOrAppendToUndoGrouping(plaquewidthhistory, Properties.Resources.ResizeObject, null);
                plaquewidth = value;
                // Marks the value as explicitly set, so GetPlaqueWidth stops falling back to the
                // placeholder.
                VertexSet = true;
                MakeDirty(true);
            }
        }
    }

    public float GetPlaqueWidth(RectangleF bounds)
    {
        float max = GetMaximumRelativeWidth(bounds);
        float value = plaquewidth;
        if (!VertexSet) // == not specified ie. using the default one
        {
            // Reads the placeholder's stored field directly, not its own fallback, and keeps this
            // renderer's value when the placeholder is another type.
            PlaqueShapeRenderer shape = PlaceholderRenderer as PlaqueShapeRenderer;
            if (shape != null)
                value = shape.plaquewidth;
        }
        return Math.Min(value, max);
    }

    private float GetRelativeDimension(RectangleF bounds)
    {
        RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
        
        float rel = Math.Min(r.Width, r.Height);
        // Bounds of 120 by 90 give 90, or -90 when the width is negative, so the handle then moves
        // leftward from the left edge.
        return GetFlippedRelativeDimension(rel, bounds);
    }

    private float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        float value = relativeDimension;
        if (bounds.Width < 0)
        {
            value = value * -1;
        }
        return value;
    }

    private PointF PlaqueWidthCore
    {
        get { return GetPlaqueWidthCore(Layer.DrawLocation); }
    }

    private float GetPlaqueWidthInPixels(RectangleF bounds)
    {
        // With bounds of 120 by 90 and the default 1/6, the corner radius is 15 pixels.
        return GetRelativeDimension(bounds) * GetPlaqueWidth(bounds);
    }

    private PointF GetPlaqueWidthCore(RectangleF bounds)
    {
        RectangleF r = bounds;
        return new PointF(r.Left + GetPlaqueWidthInPixels(r), r.Top);
    }

    /// <summary>
    /// Gets the resizable handle rectangle around the vertex.
    /// </summary>
    private Rectangle PlaqueWidthRectangle
    {
        get
        {
            Point pt = Point.Round(PlaqueWidthCore);
            // A 12 by 12 hit square centred on the rounded handle point.
            return new Rectangle(
                pt.X - 6, pt.Y - 6,
                12, 12);
        }
    }

    #endregion

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return new PointF[] { GetPlaqueWidthCore(r) };
    }

    protected override bool HandleContains(int x, int y)
    {
        bool v = PlaqueWidthRectangle.Contains(x, y);
        if (v)
        {
            if (IsDraggingVertex)
                SetState(STATE_DRAGGINGPLAQUEWIDTH, v);
            return true;
        }
        return false;
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (GetState(STATE_DRAGGINGPLAQUEWIDTH))
            PlaqueWidth = (p.X - r.Left)/GetRelativeDimension(r);
    }

    #region IShape
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        RectangleF r = ImagingHelper.NormalizeRectangle(bounds);

        float rr = GetPlaqueWidthInPixels(r);
        float arc = rr * 2;
        if (arc <= 0)
        {
            path.AddRectangle(r);
            return;
        }

        // top-left arc
        path.AddArc(
            r.Left - rr, r.Top - rr, arc, arc,
            360.0F, 90.0F);

        // bottom-left arc
        path.AddArc(
            r.Left - rr, r.Bottom - rr, arc, arc,
            270.0F, 90.0F);

        // bottom-right arc
        path.AddArc(
            r.Right - rr, r.Bottom - rr, arc, arc,
            180.0F, 90.0F);

        // top-right arc
        path.AddArc(
            r.Right - rr, r.Top - rr, arc, arc,
            90.0F, 90.0F);

        // Each arc's box is centred on a corner of r, so the quarter arcs curve inward;
        // consecutive arcs are joined by straight edges and closing joins the last to the first.
        path.CloseAllFigures();
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        GraphicsPath path = new GraphicsPath();
        AddToPath(path, e.Bounds);

        RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
        FillAndOutlinePath(e, path, r);

        TransformPath(path, e.Bounds);

        SetPath(path);
    }
    #endregion

    #region Serialization
    private PlaqueShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    { }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("plaquewidth", plaquewidth);
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute("cx", plaquewidth));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The cx attribute must be present, since the explicit float conversion throws on a
        // missing attribute.
        plaquewidth = (float)xelement.Attribute("cx");
    }

    private sealed class PlaqueShapeRendererRestoreState : ShapeRenderer.ShapeRendererRestoreState
    {
        public float PlaqueWidth { get; set; } 
    }

    protected override ShapeRenderer.ShapeRendererRestoreState GetRestoreState()
    {
        // Returns the plaque-specific state so SaveRestorePoint has a place for the width.
        return new PlaqueShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRenderer.ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);
        PlaqueShapeRendererRestoreState phrstate = rstate as PlaqueShapeRendererRestoreState;
        if (phrstate != null)
        {
            phrstate.PlaqueWidth = plaquewidth;
        }
    }

    protected override void OnRestored(ShapeRenderer.ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        PlaqueShapeRendererRestoreState phrstate = rstate as PlaqueShapeRendererRestoreState;
        // Marks the renderer dirty only when the saved width differs from the current field; the
        // field itself is not assigned here.
        if (phrstate != null && phrstate.PlaqueWidth != plaquewidth)
            MakeDirty(true);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // The base gets the entry first, and the width is read only for entries it does not claim,
        // under the same name GetObjectData writes.
        return base.SetObjectData(entry, c, context) ||
            Serialization.GetSingle(entry, c, "plaquewidth", ref plaquewidth);
    }

    #endregion
}
