/*
 * Defines the half-frame shape, an L-shaped border along the top and left edges, through a sealed
 * FrameBaseShape subclass and a renderer built on FrameBaseShapeRenderer. The renderer only
 * supplies the outline and tighter limits; clamping, handles, undo and persistence come from the
 * base renderer.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Drawing;
using Zaldaren;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class HalfFrameShape : FrameBaseShape
{
    public const string LocalName = "halfFrame";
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
    public HalfFrameShape()
    {
    }
    public HalfFrameShape(HalfFrameShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public HalfFrameShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }
   
    protected override StockImages TimeLayerIconType
    {
        get
        {
            return StockImages.HalfFrameShape;
        }
    }

    public override ShapeRendererType ShapeRendererType
    {
        get
        {
            return ShapeRendererType.HalfFrame;
        }
    }
    protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
    {
        base.UpdateDefaultShapeAppearance(key, a);
        a.ForeColor = ThemeColor.FromTheme(ThemeColorType.Dark1, 100000);
        a.ColorSchemeOverride = ThemeColorScheme.None;
    }
    public override string PluralTriggerDescription
    {
        get
        {
            return Zaldaren.Design.Properties.Resources.TheHalfFrames;
        }
    }
    protected override string DefaultTypeName
    {
        get
        {
            return Zaldaren.Design.Properties.Resources.HalfFrame;
        }
    }
    private HalfFrameShape(SerializationInfo info, StreamingContext context)
        :
        base(info, context)
    {
    }
}
[System.Serializable]
public sealed class HalfFrameShapeRenderer : FrameBaseShapeRenderer
{

	public const string LocalName = "halfFrame";
	protected override XName XName
	{
	    get { return LocalName; }
	}

    /// <summary>
    /// Keeps the vertical arm from crossing the slanted end of the top arm. For 200x100 with
    /// frameheight 0.34, 200 / 100 = 2 minus 200 / 100 * 0.34 = 0.68 gives 1.32, that is, 132
    /// pixels. It reads the raw frameheight field.
    /// </summary>
    protected override float GetMaximumRelativeFrameWidth(RectangleF bounds)
    {
        var r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
        var rightArea = r.Width / GetRelativeDimension(r);
        var topArea = r.Width/r.Height * frameheight;
        return rightArea - topArea;
    }
    /// <summary>
    /// The same limit for the horizontal arm, reduced by the vertical arm's slant, using the raw
    /// framewidth field.
    /// </summary>
    protected override float GetMaximumRelativeFrameHeight(RectangleF bounds)
    {
        var r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
        var bottomArea = r.Height/GetRelativeDimension(r);
        var rightArea = r.Height/r.Width * framewidth;
        return bottomArea - rightArea;
    }

    /// <summary>
    /// frameWidth and frameHeight are pixel values here. The polygon runs from the vertical arm's
    /// cut end up to the inner corner, along the top arm's inner edge to its cut end, then around
    /// the outer top-left corner. Both arm ends are cut parallel to the diagonal from bottom-left
    /// to top-right, using the ratios height/width and width/height.
    /// </summary>
    public override PointF[] GetPoints(RectangleF r, float frameWidth, float frameHeight)
    {
        var width = r.Width;
        var height = r.Height;
        return
            [
                new PointF(r.Left + frameWidth, r.Bottom - height/width * frameWidth),
                new PointF(r.Left + frameWidth, r.Top + frameHeight),
                new PointF(r.Right - width/height * frameHeight, r.Top + frameHeight),
                new PointF(r.Right, r.Top),
                new PointF(r.Left, r.Top),
                new PointF(r.Left, r.Bottom),
            ];
    }


    public HalfFrameShapeRenderer(IShape shape)
		: base(shape)
	{
	}
    public HalfFrameShapeRenderer(HalfFrameShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }
    public HalfFrameShapeRenderer(XElement xelement, IXContext context)
		: base(xelement,context)
	{
	}
	private HalfFrameShapeRenderer(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
