using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// A thought-bubble callout whose tip is a trail of small circles.
/// </summary>
[Serializable]
public sealed class CloudCalloutShape : CalloutSpecialBaseShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "cloudCallout";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.CloudCaption;

    public CloudCalloutShape()
    {
    }

    public CloudCalloutShape(CloudCalloutShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public CloudCalloutShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private CloudCalloutShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.CloudCalloutShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Caption;

    protected override Type LayerType => typeof(CloudCalloutShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.CloudCallout;

    public override Size DefaultSize => new Size(180, 96);

    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        // Never exported as EMF vector data, whatever the shape state.
        return false;
    }

    /// <summary>
    /// The tip keeps its absolute place while the body is resized or edited.
    /// </summary>
    protected override bool AnchorVertex => true;
}
