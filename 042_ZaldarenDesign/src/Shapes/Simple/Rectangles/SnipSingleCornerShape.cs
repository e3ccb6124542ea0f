using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// A rectangle with one corner snipped; the single rounded corner shape derives from it.
/// </summary>
[Serializable]
public class SnipSingleCornerShape : DrawingShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "snipSingleCorner";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.SnipSingleCornerShape;

    public override string PluralTriggerDescription => Properties.Resources.TheRectangles;

    public SnipSingleCornerShape()
    {
    }

    public SnipSingleCornerShape(SnipSingleCornerShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public SnipSingleCornerShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected SnipSingleCornerShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.SnipSingleCornerRectangleShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Rectangle;

    protected override Type LayerType => typeof(SnipSingleCornerShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.SnipSingleCorner;

    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        // Never exported as EMF vector data, whatever the shape state.
        return false;
    }
}
