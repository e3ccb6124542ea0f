/*
 * Defines the plain rectangular frame shape. FrameShape is the shape model, FrameShapeLayer its
 * layer type, and FrameShapeRenderer draws a rectangle with a rectangular hole whose border
 * thickness is one fraction of the shorter side. The renderer clamps that fraction to 0.5 while
 * the shape's shorter side is non-zero, exposes one drag handle on the top edge, and converts
 * pointer positions back into the fraction. Changes join an undo group until Commit, and the value
 * is persisted as the cx attribute and the framewidth serialization entry. FrameShape's margins
 * come from the renderer, which sets each side to the border thickness.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Drawing;
using Zaldaren;
using Zaldaren.Design.Properties;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Initialize and UpdateDefaultShapeAppearance both force the theme-based fore color; the latter
/// also clears any color scheme override.
/// </summary>
[Serializable]
public class FrameShape : DrawingShape
{
    public const string LocalName = "frame";
    protected override XName XName
    {
        get { return LocalName; }
    }
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
        Appearance.ForeColor = ThemeColor.FromTheme(ThemeColorType.Dark1, 100000);
    }

    public FrameShape()
    {
    }
    public FrameShape(FrameShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }
    public FrameShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    /// <summary>
    /// Returns false for every shape state.
    /// </summary>
    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        return false;
    }

    

    /// <summary>
    /// Passes the base margins to the renderer; FrameShapeRenderer's override replaces all four
    /// sides with the rounded-up border thickness.
    /// </summary>
    public override IMargins GetMargins(System.Drawing.RectangleF bounds)
    {
        return Renderer.GetMargins(bounds, base.GetMargins(bounds));
    }
    protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
    {
        base.UpdateDefaultShapeAppearance(key, a);
        a.ForeColor = ThemeColor.FromTheme(ThemeColorType.Dark1, 100000);
        a.ColorSchemeOverride = ThemeColorScheme.None;
    }
    
    protected override StockImages TimeLayerIconType
    {
        get
        {
            return StockImages.FrameShape;
        }
    }
    public override ShapeGroup ShapeGroup
    {
        get
        {
            return Zaldaren.Design.ShapeGroup.Shape;
        }
    }
    public override string PluralTriggerDescription
    {
        get
        {
            return Zaldaren.Design.Properties.Resources.TheFrames;
        }
    }
    protected override string DefaultTypeName
    {
        get
        {
            return Zaldaren.Design.Properties.Resources.Frame;
        }
    }
    /// <summary>
    /// Selects FrameShapeLayer as the layer class created for this shape.
    /// </summary>
    protected override System.Type LayerType
    {
        get
        {
            return typeof(FrameShapeLayer);
        }
    }
    public override ShapeRendererType ShapeRendererType
    {
        get
        {
            return ShapeRendererType.Frame;
        }
    }
    protected FrameShape(SerializationInfo info, StreamingContext context)
        :
        base(info, context)
    {
    }
}
public class FrameShapeLayer : DrawingShapeLayer
{
    public FrameShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

}
[System.Serializable]
public class FrameShapeRenderer : DrawingShapeRenderer, IFrameShapeRenderer
{
    public const string LocalName = "frame";
    protected override XName XName
    {
        get { return LocalName; }
    }

    // Handle states
    const int STATE_DRAGGINGFRAMEWIDTH = 0x1;
	/// <summary>
	/// Border thickness as a fraction of the shorter side; 0.134 of a 200x100 box is 13.4 pixels.
	/// </summary>
	private float framewidth = 0.134F;

    /// <summary>
    /// Drops the undo group so the next edit starts a new one.
    /// </summary>
    public override void Commit()
    {
        base.Commit();
        framewidthhistory = null;
    }

    /// <summary>
    /// The getter goes through GetFrameWidth for the placeholder fallback and clamping. The setter
    /// clamps to 0..MaximumValue. A real change opens or extends the undo group, sets VertexSet so
    /// this value overrides the placeholder's, and redraws.
    /// </summary>
    public float FrameWidth
    {
        get
        {
            return GetFrameWidth(Bounds);
        }
        set
        {
            float maximum = MaximumValue;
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
    /// The bounds argument does not affect the limit: MaximumValue depends on the renderer's own
    /// Width and Height.
    /// </summary>
    public float GetFrameWidth(RectangleF bounds)
    {
        float max = MaximumValue;
        float f = framewidth;
        if (!VertexSet)
        {
            var sc = PlaceholderRenderer as FrameShapeRenderer;
            if (sc != null)
                f = sc.framewidth;
        }
        return Math.Min(f, max);
    }
    /// <summary>
    /// Never negative, since both sides are taken as absolute values; 0.134 of a -200x100 box is
    /// 13.4.
    /// </summary>
    public float GetFrameWidthPixels(RectangleF bounds)
    {
        return GetMinimumDimension(bounds.Width, bounds.Height) * GetFrameWidth(bounds);
    }
    private float MinimumDimension
    {
        get
        {
            return GetMinimumDimension(Width, Height);
        }
    }
    private static float GetMinimumDimension(float width, float height)
    {
        return Math.Min(Math.Abs(width), Math.Abs(height));
    }
    /// <summary>
    /// At half the shorter side the inner rectangle shrinks to nothing. A zero-length side forces
    /// the limit, and therefore the value, to 0.
    /// </summary>
    private float MaximumValue
    {
        get
        {
            return MinimumDimension != 0 ? 0.5f : 0;
        }
    }
    PointF FrameWidthCore
    {
        get
        {
            return GetFrameWidthCore(Layer.DrawLocation);
        }
    }
    /// <summary>
    /// Places the handle on the top edge, inward from the left edge by the pixel thickness: to the
    /// right for a positive width, to the left when the width is negative.
    /// </summary>
    PointF GetFrameWidthCore(RectangleF bounds)
    {
        var r = bounds;
        var x = r.Left;
        if (r.Width >= 0)
        {
            x += GetFrameWidthPixels(bounds);
        }
        else
        {
            x -= GetFrameWidthPixels(bounds);
        }
        return new PointF(x, r.Top);
    }
    /// <summary>
    /// 12x12 hit box centred on the rounded handle position.
    /// </summary>
    Rectangle FrameWidthRectangle
    {
        get
        {
            Point p = Point.Round(FrameWidthCore);
            return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
        }
    }

    public override XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer)
    {
        var xoutput = base.CreateXElement(writer);
        xoutput.Add(new XAttribute("cx",framewidth));
        return xoutput;
    }
    /// <summary>
    /// The cx attribute is required; the explicit float conversion throws when it is missing.
    /// </summary>
    public override void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
    {
        base.ReadXElement(xelement, context);
        framewidth = (float)xelement.Attribute("cx");
    }

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return new[] { GetFrameWidthCore(r) };
    }
    /// <summary>
    /// Hits the single handle; the dragging state is only recorded while a vertex drag is active.
    /// </summary>
    protected override bool HandleContains(int x, int y)
    {
        bool contains = FrameWidthRectangle.Contains(x, y);
        if (contains)
        {
            if (IsDraggingVertex)
                SetState(STATE_DRAGGINGFRAMEWIDTH, contains);
            return true;
        }
        return false;
    }
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        // Convert the value to a reasonable number and set it.
        if (GetState(STATE_DRAGGINGFRAMEWIDTH))
        {
            // Signs the shorter side like the width, so flipped bounds give a positive fraction.
            // Left 10, width -200, height 100 and pointer x -40 give (-40 - 10) / -100 = 0.5,
            // which the setter caps at 0.5.
            float maxDim = GetMinimumDimension(r.Width, r.Height);
            if (r.Width < 0F)
                maxDim *= -1F;
            FrameWidth = (float)(p.X - r.Left) / maxDim;
        }
    }

    /// <summary>
    /// The outer rectangle is added clockwise and the inner one, inset by the pixel thickness, in
    /// the opposite direction, so the inner area is left unfilled. For 200x100 at 0.134, the inner
    /// rectangle is 173.2x73.2.
    /// </summary>
    public override void AddToPath(System.Drawing.Drawing2D.GraphicsPath path, RectangleF bounds)
    {
        var r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
        path.AddLines([
            new PointF(r.Left, r.Top),
            new PointF(r.Right, r.Top),
            new PointF(r.Right, r.Bottom),
            new PointF(r.Left, r.Bottom),
        ]);

        path.CloseFigure();
        var fw = GetFrameWidthPixels(r);

        r.Inflate(-fw, -fw);

        // The inner figure is skipped only when the inset leaves neither side positive.
        if (r.Width > 0 || r.Height > 0)
        {
            path.AddLines([
                new PointF(r.Left, r.Top),
                new PointF(r.Left, r.Bottom),
                new PointF(r.Right, r.Bottom),
                new PointF(r.Right, r.Top),
            ]);
            path.CloseFigure();
        }

    }

    /// <summary>
    /// Paints the untransformed path in normalized bounds, then transforms and stores it.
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

    #region IDrawingShapeRenderer Members

    /// <summary>
    /// Rounds up: a thickness of 13.4 pixels gives margins of 14 on every side. The passed margins
    /// object is modified and returned.
    /// </summary>
    public override IMargins GetMargins(RectangleF bounds, IMargins margins)
    {
        int width = (int)Math.Ceiling(GetFrameWidthPixels(bounds));
        margins.Left = width;
        margins.Right = width;
        margins.Top = width;
        margins.Bottom = width;
        return margins;
    }



    #endregion


    #region IShapeRendererSupportsRestorePoints Members
    protected override ShapeRenderer.ShapeRendererRestoreState GetRestoreState()
    {
        return new FrameShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRenderer.ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);
        if (rstate is FrameShapeRendererRestoreState rdi)
        {
            rdi.FrameWidth = framewidth;
        }
    }

    /// <summary>
    /// Marks the renderer dirty only when the snapshot differs from the current value; no
    /// assignment happens here.
    /// </summary>
    protected override void OnRestored(ShapeRenderer.ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        if (rstate is FrameShapeRendererRestoreState rdi)
        {
            if (rdi.FrameWidth != framewidth)
            {
                MakeDirty(true);
            }
        }
    }

    #endregion

    #region ISerializable Members


    /// <summary>
    /// Base entries are tried first; the short-circuit stops at the first handler that consumes the
    /// entry.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
    {
        return base.SetObjectData(entry, c, context) || Zaldaren.Runtime.Serialization.Serialization.GetSingle(entry, c, "framewidth", ref framewidth);
    }

   

    #endregion

    #region IShapeRendererSupportsRestorePoints Members


    /// <summary>
    /// Store frame width in restore states to support undo/redo
    /// </summary>
    private sealed class FrameShapeRendererRestoreState : ShapeRenderer.ShapeRendererRestoreState
    {

        /// <summary>
        /// Gets or sets the width of the frame.
        /// </summary>
        /// <value>The width of the frame.</value>
        public float FrameWidth { get; set; }

    }
    #endregion

    private Zaldaren.Undo.IUndoGroup framewidthhistory;

    public FrameShapeRenderer(IShape shape)
		: base(shape)
	{
	}
    /// <summary>
    /// Copies the fraction; the undo group is not copied and starts empty.
    /// </summary>
    public FrameShapeRenderer(FrameShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
		framewidth = other.framewidth;
    }

    public FrameShapeRenderer(XElement xelement, IXContext context)
		: base(xelement,context)
	{
	}
	protected FrameShapeRenderer(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	/// <summary>
	/// Uses the same key that SetObjectData reads.
	/// </summary>
	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{

		base.GetObjectData(info, context);
		info.AddValue("framewidth", framewidth);
	}




 


}
