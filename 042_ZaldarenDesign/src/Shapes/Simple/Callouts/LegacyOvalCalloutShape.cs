using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// The oval callout of older projects, kept so they open unchanged.
/// </summary>
[Serializable]
public sealed class LegacyOvalCalloutShape : CalloutBaseShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "origOvalCallout";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.OvalCallout;

    public LegacyOvalCalloutShape()
    {
    }

    public LegacyOvalCalloutShape(LegacyOvalCalloutShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LegacyOvalCalloutShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private LegacyOvalCalloutShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.OvalCalloutShape;

    protected override Type LayerType => typeof(LegacyOvalCalloutShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LegacyOvalCallout;

    public override Size DefaultSize => new Size(88, 60);
}
