using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// A rectangular callout with a pointer tip; the rounded callout derives from it.
/// </summary>
[Serializable]
public class RectangularCalloutShape : CalloutSpecialBaseShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "rectCallout";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.RectangularCaption;

    public RectangularCalloutShape()
    {
    }

    public RectangularCalloutShape(RectangularCalloutShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public RectangularCalloutShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected RectangularCalloutShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.RectangularCalloutShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Caption;

    protected override Type LayerType => typeof(RectangularCalloutShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.RectangularCallout;

    public override Size DefaultSize => new Size(120, 64);

    /// <summary>
    /// The tip keeps its absolute place while the body is resized or edited.
    /// </summary>
    protected override bool AnchorVertex => true;
}
