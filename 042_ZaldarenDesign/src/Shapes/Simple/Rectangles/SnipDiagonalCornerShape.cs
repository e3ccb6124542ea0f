using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// A rectangle with two diagonal corners snipped.
/// </summary>
[Serializable]
public sealed class SnipDiagonalCornerShape : DoubleCornerRectangleShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "snipDiagCorner";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.SnipDiagonalCornerShape;

    public SnipDiagonalCornerShape()
    {
    }

    public SnipDiagonalCornerShape(SnipDiagonalCornerShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public SnipDiagonalCornerShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private SnipDiagonalCornerShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.SnipDiagonalCornerRectangleShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Rectangle;

    protected override Type LayerType => typeof(SnipDiagonalCornerShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.SnipDiagonalCorner;

    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        // Never exported as EMF vector data, whatever the shape state.
        return false;
    }
}
