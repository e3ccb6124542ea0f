/*
 * Describes a regular polygon shape whose side count lives on its renderer and is read through
 * IPolygonShapeRenderer. Default size, grid snapping and the timeline icon all vary with that
 * count. The icon is cached until the side count is set through Initialize.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using Zaldaren.Resources;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Provides a polygonal shape.
/// </summary>
[Serializable()]
public sealed class PolygonShape : DrawingShape 
{
    public const string LocalName = "polygon";

    protected override XName XName
    {
        get { return LocalName; } // keep informal formatting of tag name
    }

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    public void Initialize(ISlideBase slide, int sides)
    {
        Initialize(slide);
        ((Renderer as IPolygonShapeRenderer)!).Sides = sides;
        icon = null;
    }

    #region Constructors

    public PolygonShape()
    { }

    public PolygonShape(PolygonShape other, 
        CopyOptions copyOptions) : base(other, copyOptions)
    { }

    public PolygonShape(XElement xelement,
        IXContext context) : base(xelement, context)
    { }

    #endregion

    public override Size DefaultSize
    {
        get
        {
            IPolygonShapeRenderer renderer = Renderer as IPolygonShapeRenderer;
            if (renderer != null)
            {
                // Pentagons and hexagons get a wider default than the 96 by 96 square used for
                // every other count.
                if (renderer.Sides == 5)
                    return new Size(105, 96);
                if (renderer.Sides == 6)
                    return new Size(108, 96);
            }
            return new Size(96, 96);
        }
    }

    public override void SnapToGrid(ref float width, ref float height)
    {
        // Adjusts only when the layer width and height both lie within 1e-05 of 1; otherwise the
        // sizes pass through unchanged.
        if (FloatingPointHelper.Equal(Layer.Width, 1d, 1e-05) &&
            FloatingPointHelper.Equal(Layer.Height, 1d, 1e-05))
        {
            IPolygonShapeRenderer renderer = Renderer as IPolygonShapeRenderer;
            if (renderer != null)
            {
                // Width follows height: a height of 96 gives about 104.6 for five sides and 111.4
                // for six, and other counts leave the width as it was.
                if (renderer.Sides == 5)
                {
                    width = height * 1.09f;
                    return;
                }
                if (renderer.Sides == 6)
                {
                    width = height * 1.16f;
                }
            }
        }
    }


    private Image icon;

    public override Image TimeLayerImage
    {
        get
        {
            // Loads the shared image once and reuses it; an icon type of None leaves the cache
            // null.
            if (TimeLayerIconType != StockImages.None && icon == null)
                icon = StockResources.GetSharedImage(TimeLayerIconType);
            return icon;
        }
    }

    protected override StockImages TimeLayerIconType
    {
        get 
        {            
            // Counts without their own icon, such as 3, 4 or 9, fall back to the pentagon icon; a
            // renderer without IPolygonShapeRenderer throws here.
            switch ((Renderer as IPolygonShapeRenderer)!.Sides)
            {
                case 5:
                    return StockImages.PentagonShape;
                case 6:
                    return StockImages.HexagonShape;
                case 7:
                    return StockImages.HeptagonShape;
                case 8:
                    return StockImages.OctagonShape;
                case 10:
                    return StockImages.DecagonShape;
                case 12:
                    return StockImages.DodecagonShape;
                default:
                    return StockImages.PentagonShape;
            } 
        }
    }

    protected override Type LayerType
    {
        get { return typeof(PolygonShapeLayer); }
    }

    public override ShapeRendererType ShapeRendererType
    {
        get { return Design.ShapeRendererType.Polygon; }
    }

    public override string PluralTriggerDescription
    {
        get => Properties.Resources.ThePolygons;
    }

    protected override string DefaultTypeName
    {
        get => Properties.Resources.Polygon;
    }

    #region Serialization
    private PolygonShape(SerializationInfo info, StreamingContext context) : base(info, context)
    { }
    #endregion
}
