/*
 * Provides the shared behavior of frame-like shape renderers whose outline depends on two
 * adjustable values, a frame width and a frame height, each stored as a fraction of the shorter
 * side of the normalized bounds. Subclasses supply the polygon through GetPoints. AddToPath
 * converts the fractions to pixels and asks for the points, and OnPaintAppearance paints and
 * stores the result. Two drag handles sit on the top and left edges: HandleContains records which
 * one is grabbed, and SetHandlePos turns the pointer offset back into a fraction through the
 * clamping setters. Edits join an undo group until Commit, and the values travel through restore
 * points, XML attributes and ISerializable entries.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public abstract class FrameBaseShapeRenderer : DrawingShapeRenderer, IFrameBaseShapeRenderer
{
    /// <summary>
    /// Separate bits, so SetState can mark the width and height handles independently; both are set
    /// when the two hit boxes overlap.
    /// </summary>
    protected const int STATE_DRAGGINGFRAMEWIDTH = 1;
    protected const int STATE_DRAGGINGFRAMEHEIGHT = 2;
    /// <summary>
    /// Starts from the virtual defaults, so a subclass can change the initial fractions by
    /// overriding DefaultFrameWidth or DefaultFrameHeight.
    /// </summary>
    protected FrameBaseShapeRenderer(IShape shape) : base(shape)
    {
        framewidth = DefaultFrameWidth;
        frameheight = DefaultFrameHeight;
    }
    /// <summary>
    /// Copies both raw fractions; the undo groups are not copied and start empty.
    /// </summary>
    protected FrameBaseShapeRenderer(FrameBaseShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        framewidth = other.framewidth;
        frameheight = other.frameheight;
    }

    /// <summary>
    /// Leaves both fields at their initializer values; the cx and cy attributes are read in
    /// ReadXElement.
    /// </summary>
    protected FrameBaseShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public abstract PointF[] GetPoints(RectangleF r, float frameWidth, float frameHeight);

    /// <summary>
    /// Ends the current edit: dropping both undo groups makes the next change to either value open
    /// a new group instead of appending to the previous one.
    /// </summary>
    public override void Commit()
    {
        base.Commit();
        framewidthhistory = null;
        frameheighthistory = null;
    }

    protected float framewidth = 0.34F;
    protected virtual float DefaultFrameWidth
    {
        get
        {
            return 0.34F;
        }
    }
    /// <summary>
    /// Reads through GetFrameWidth, so callers see a value taken from a placeholder or capped for
    /// the current bounds. The setter clamps to 0..maximum. Only a real change records undo, sets
    /// VertexSet so this renderer's own value wins over the placeholder's, and redraws.
    /// </summary>
    public float FrameWidth
    {
        get
        {
            return GetFrameWidth(Bounds);
        }
        set
        {
            float maximum = GetMaximumRelativeFrameWidth(Bounds);
            MathEx.Constrain(ref value, 0, maximum);
            if (framewidth != value)
            {
                framewidthhistory = BeginOrAppendToUndoGrouping(framewidthhistory, Zaldaren.Design.Properties.Resources.ResizeObject);
                framewidth = value;
                VertexSet = true;
                MakeDirty(true);
            }
        }
    }
    /// <summary>
    /// Upper limit of the width fraction. Because fractions are measured against the shorter side,
    /// a 200x100 rectangle gives 200 / 100 = 2, letting the frame span the full width; a square or
    /// tall rectangle gives 1.
    /// </summary>
    protected virtual float GetMaximumRelativeFrameWidth(RectangleF bounds)
    {
        RectangleF r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
        if (r.Width > r.Height)
            return r.Width / r.Height;
        return 1;
    }

    /// <summary>
    /// While VertexSet is still false and the placeholder renderer derives from this class, its raw
    /// field is used instead. Either way the result is capped by the maximum for the given bounds,
    /// not the maximum that applied when the value was set.
    /// </summary>
    public float GetFrameWidth(RectangleF bounds)
    {
        float max = GetMaximumRelativeFrameWidth(bounds);
        float f = framewidth;
        if (!VertexSet)
        {
            var sc = PlaceholderRenderer as FrameBaseShapeRenderer;
            if (sc != null)
            f = sc.framewidth;
        }
        return Math.Min(f, max);           
    }
    protected float frameheight = 0.34f;
    protected virtual float DefaultFrameHeight
    {
        get
        {
            return 0.34f;
        }
    }
    public float FrameHeight
    {
        get
        {
            return GetFrameHeight(Bounds);
        }
        set
        {
            float maximum = GetMaximumRelativeFrameHeight(Bounds);
            MathEx.Constrain(ref value, 0, maximum);
            if (frameheight != value)
            {
                frameheighthistory = BeginOrAppendToUndoGrouping(frameheighthistory, Zaldaren.Design.Properties.Resources.ResizeObject);
                frameheight = value;
                VertexSet = true;
                MakeDirty(true);
            }
        }
    }
    /// <summary>
    /// Mirror of the width limit: a 100x200 rectangle allows 2, and anything not taller than it is
    /// wide allows 1.
    /// </summary>
    protected virtual float GetMaximumRelativeFrameHeight(RectangleF bounds)
    {
        RectangleF r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
        if (r.Height > r.Width)
            return r.Height / r.Width;
        return 1;
    }

    public float GetFrameHeight(RectangleF bounds)
    {
        float max = GetMaximumRelativeFrameHeight(bounds);
        float f = frameheight;
        if (!VertexSet)
        {
            var sc = PlaceholderRenderer as FrameBaseShapeRenderer;
            if (sc != null)
                f = sc.frameheight;
        }
        return Math.Min(f, max);
    }
    /// <summary>
    /// Pixel length that a fraction of 1 maps to: the shorter side of the normalized bounds.
    /// </summary>
    protected virtual float GetRelativeDimension(RectangleF bounds)
    {
        var r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
        return Math.Min(r.Width, r.Height);
    }

    /// <summary>
    /// Carries the sign of the bounds width. For flipped bounds the handle lies left of Left, so
    /// dividing that negative pointer offset by this negative length in SetHandlePos still yields a
    /// positive fraction.
    /// </summary>
    protected virtual float GetRelativeFrameWidthDimension(RectangleF bounds)
    {
        float val = GetRelativeDimension(bounds);
        if (bounds.Width < 0F)
            val *= -1F;
        return val;
    }
    protected virtual float GetRelativeFrameHeightDimension(RectangleF bounds)
    {
        float val = GetRelativeDimension(bounds);
        if (bounds.Height < 0F)
            val *= -1F;
        return val;
    }
    PointF FrameWidthCore
    {
        get
        {

            return GetFrameWidthCore(Layer.DrawLocation);
        }
    }
    /// <summary>
    /// Frame width in pixels, negative when the bounds width is negative; for example, 0.34 of a
    /// 200x100 box gives 34.
    /// </summary>
    protected virtual float GetFrameWidthInPixels(RectangleF bounds)
    {
        return GetRelativeFrameWidthDimension(bounds) * GetFrameWidth(bounds);
    }
    /// <summary>
    /// Handle position: on the top edge, offset from the left edge by the pixel width, which moves
    /// it leftwards for flipped bounds.
    /// </summary>
    protected virtual PointF GetFrameWidthCore(RectangleF bounds)
    {
        RectangleF r = bounds;
        float f = GetFrameWidthInPixels(bounds);
        return new PointF(r.Left + f, r.Top);
    }
    /// <summary>
    /// 12x12 hit box centred on the rounded handle position, computed from the layer's draw
    /// location.
    /// </summary>
    protected Rectangle FrameWidthRectangle
    {
        get
        {
            Point p = Point.Round(FrameWidthCore);
            return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
        }
    }
    PointF FrameHeightCore
    {
        get
        {

            return GetFrameHeightCore(Layer.DrawLocation);
        }
    }
    protected virtual float GetFrameHeightInPixels(RectangleF bounds)
    {
        return GetRelativeFrameHeightDimension(bounds) * GetFrameHeight(bounds);
    }
    protected virtual PointF GetFrameHeightCore(RectangleF bounds)
    {
        RectangleF r = bounds;
        float f = GetFrameHeightInPixels(r);
        return new PointF(r.Left, r.Top + f);
    }
    protected Rectangle FrameHeightRectangle
    {
        get
        {
            Point p = Point.Round(FrameHeightCore);
            return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
        }
    }

    /// <summary>
    /// Order matches the two handles: the width handle first, the height handle second.
    /// </summary>
    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return new[] { GetFrameWidthCore(r), GetFrameHeightCore(r) };
    }
    /// <summary>
    /// Reports a hit on either handle. Only while a vertex drag is in progress does it also store
    /// which handle is held, clearing the flag of the other one.
    /// </summary>
    protected override bool HandleContains(int x, int y)
    {
        bool widthContains = FrameWidthRectangle.Contains(x, y);
        bool heightContains = FrameHeightRectangle.Contains(x, y);
        if (widthContains || heightContains)
        {
            if (IsDraggingVertex)
            {
                SetState(STATE_DRAGGINGFRAMEWIDTH, widthContains);
                SetState(STATE_DRAGGINGFRAMEHEIGHT, heightContains);
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Converts the pointer back to a fraction. With r at (10,20) sized 200x100 and the pointer at
    /// x 60, the width becomes (60 - 10) / 100 = 0.5, which the setter then clamps to the 0..2
    /// range.
    /// </summary>
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (GetState(STATE_DRAGGINGFRAMEWIDTH))
            FrameWidth = (float)(p.X - r.Left) / GetRelativeFrameWidthDimension(r);
        if (GetState(STATE_DRAGGINGFRAMEHEIGHT))
            FrameHeight = (float)(p.Y - r.Top) / GetRelativeFrameHeightDimension(r);
    }
    /// <summary>
    /// Works in normalized bounds so the subclass polygon always sees positive sizes; Warp receives
    /// the original bounds alongside the normalized ones.
    /// </summary>
    public override void AddToPath(System.Drawing.Drawing2D.GraphicsPath path, RectangleF bounds)
    {
        var r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
        float fw = GetFrameWidthInPixels(r);
        float fh = GetFrameHeightInPixels(r);
        var points = this.GetPoints(r,fw, fh);
        path.AddPolygon(points);
        path.CloseAllFigures();
        Warp(path, bounds, r);
    }
    
    /// <summary>
    /// Paints the untransformed path in normalized bounds, then transforms it and stores it with
    /// SetPath.
    /// </summary>
    public override void OnPaintAppearance(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
    {
        var p = new System.Drawing.Drawing2D.GraphicsPath();
        AddToPath(p, e.Bounds);
        RectangleF r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(e.Bounds);
        FillAndOutlinePath(e, p, r);
        TransformPath(p, e.Bounds);
        SetPath(p);
    }
    protected override ShapeRenderer.ShapeRendererRestoreState GetRestoreState()
    {
        return new FrameBaseShapeRendererRestoreState();
    }

    /// <summary>
    /// Snapshots the raw fields, not the clamped or placeholder-derived values.
    /// </summary>
    protected override void SaveRestorePoint(ShapeRenderer.ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);
        if (rstate is FrameBaseShapeRendererRestoreState rdi)
        {
            rdi.FrameWidth = framewidth;
            rdi.FrameHeight = frameheight;
        }
    }

    /// <summary>
    /// Only marks the shape dirty when the snapshot differs from the current fields; it does not
    /// assign them here.
    /// </summary>
    protected override void OnRestored(ShapeRenderer.ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        if (rstate is FrameBaseShapeRendererRestoreState rdi)
        {
            if (rdi.FrameWidth != framewidth || rdi.FrameHeight != frameheight)
            {
                MakeDirty(true);
            }
        }
    }


    /// <summary>
    /// Each entry is offered to the base first. Returns true once a handler has consumed it,
    /// matching the keys that GetObjectData writes.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetSingle(entry, c, "framewidth", ref framewidth))
            return true;
        return Zaldaren.Runtime.Serialization.Serialization.GetSingle(entry, c, "frameheight", ref frameheight);
    }

    private Zaldaren.Undo.IUndoGroup framewidthhistory;
    private Zaldaren.Undo.IUndoGroup frameheighthistory;



    /// <summary>
    /// Writes the raw fractions as cx and cy.
    /// </summary>
    public override XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer)
    {
        var xoutput = base.CreateXElement(writer);
        xoutput.Add(new XAttribute("cx", framewidth), new XAttribute("cy", frameheight));
        return xoutput;
    }
    /// <summary>
    /// Both attributes are required: the explicit float conversion of an absent attribute throws.
    /// </summary>
    public override void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
    {
        base.ReadXElement(xelement, context);
        framewidth = (float)xelement.Attribute("cx");
        frameheight = (float)xelement.Attribute("cy");
    }
    protected FrameBaseShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }


    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {

        base.GetObjectData(info, context);
        info.AddValue("framewidth", framewidth);
        info.AddValue("frameheight", frameheight);
    }

    /// <summary>
    /// Store frame width and frame height in restore states to support undo/redo
    /// </summary>
    private sealed class FrameBaseShapeRendererRestoreState : ShapeRenderer.ShapeRendererRestoreState
    {
        /// <summary>
        ///  Gets or sets the frame width.
        /// </summary>
        /// <value>The width of the frame.</value>
        public float FrameWidth { get; set; }
        /// <summary>
        /// Gets or sets the height of the frame.
        /// </summary>
        /// <value>The height of the frame.</value>
        public float FrameHeight { get; set; }


    }


}
