using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// A rectangle with one corner rounded.
/// </summary>
[Serializable]
public sealed class RoundSingleCornerShape : SnipSingleCornerShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public new const string LocalName = "roundSingleCorner";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.RoundSingleCornerShape;

    public RoundSingleCornerShape()
    {
    }

    public RoundSingleCornerShape(RoundSingleCornerShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public RoundSingleCornerShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private RoundSingleCornerShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.RoundSingleCornerRectangleShape;

    protected override Type LayerType => typeof(RoundSingleCornerShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.RoundSingleCorner;
}
