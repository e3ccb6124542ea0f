using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// A rectangular callout with rounded corners.
/// </summary>
[Serializable]
public sealed class RoundedRectangularCalloutShape : RectangularCalloutShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public new const string LocalName = "roundRectCallout";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.RoundedRectangularCalloutShape;

    public RoundedRectangularCalloutShape()
    {
    }

    public RoundedRectangularCalloutShape(RoundedRectangularCalloutShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public RoundedRectangularCalloutShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private RoundedRectangularCalloutShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.RoundedRectangularCalloutShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Caption;

    protected override Type LayerType => typeof(RoundedRectangularCalloutShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.RoundedRectangularCallout;

    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        // Never exported as EMF vector data, whatever the shape state.
        return false;
    }
}
