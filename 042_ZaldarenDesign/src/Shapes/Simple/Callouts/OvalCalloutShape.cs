using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// An oval callout with a pointer tip.
/// </summary>
[Serializable]
public sealed class OvalCalloutShape : CalloutSpecialBaseShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "ovalCallout";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.OvalCalloutShape;

    public OvalCalloutShape()
    {
    }

    public OvalCalloutShape(OvalCalloutShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public OvalCalloutShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private OvalCalloutShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.OvalCalloutShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Caption;

    protected override Type LayerType => typeof(OvalCalloutShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.OvalCallout;

    public override Size DefaultSize => new Size(88, 60);

    /// <summary>
    /// The oval leaves room on both sides so the text stays inside the curve.
    /// </summary>
    protected override IMargins GetDefaultMargins()
    {
        return new Margins(15, 15, 0, 0);
    }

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
