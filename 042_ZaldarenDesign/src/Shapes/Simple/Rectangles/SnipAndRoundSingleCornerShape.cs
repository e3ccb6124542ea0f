using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// A rectangle with one corner snipped and the opposite corner rounded.
/// </summary>
[Serializable]
public sealed class SnipAndRoundSingleCornerShape : DoubleCornerRectangleShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "snipRoundSingleCorner";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.SnipAndRoundSingleCornerShape;

    public SnipAndRoundSingleCornerShape()
    {
    }

    public SnipAndRoundSingleCornerShape(SnipAndRoundSingleCornerShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public SnipAndRoundSingleCornerShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private SnipAndRoundSingleCornerShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.SnipAndRoundSingleCornerRectangleShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Rectangle;

    protected override Type LayerType => typeof(SnipAndRoundSingleCornerShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.SnipAndRoundSingleCorner;

    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        // Never exported as EMF vector data, whatever the shape state.
        return false;
    }
}
