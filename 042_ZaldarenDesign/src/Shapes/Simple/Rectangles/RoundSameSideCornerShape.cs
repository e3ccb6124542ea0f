using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// A rectangle with its two top corners rounded.
/// </summary>
[Serializable]
public sealed class RoundSameSideCornerShape : DoubleCornerRectangleShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "roundSameSideCorner";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.RoundSameSideCornerShape;

    public RoundSameSideCornerShape()
    {
    }

    public RoundSameSideCornerShape(RoundSameSideCornerShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public RoundSameSideCornerShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private RoundSameSideCornerShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.RoundSameSideCornerRectangleShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Rectangle;

    protected override Type LayerType => typeof(RoundSameSideCornerShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.RoundSameSideCorner;

    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        // Never exported as EMF vector data, whatever the shape state.
        return false;
    }
}
