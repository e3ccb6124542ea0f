using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// A rectangle with its two top corners snipped.
/// </summary>
[Serializable]
public sealed class SnipSameSideCornerShape : DoubleCornerRectangleShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "snipSameSideCorner";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.SnipSameSideCornerShape;

    public SnipSameSideCornerShape()
    {
    }

    public SnipSameSideCornerShape(SnipSameSideCornerShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public SnipSameSideCornerShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private SnipSameSideCornerShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.SnipSameSideCornerRectangleShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Rectangle;

    protected override Type LayerType => typeof(SnipSameSideCornerShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.SnipSameSideCorner;

    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        // Never exported as EMF vector data, whatever the shape state.
        return false;
    }
}
