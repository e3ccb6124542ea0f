using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// The rounded rectangular callout of older projects.
/// </summary>
[Serializable]
public sealed class LegacyRoundedRectangularCalloutShape : LegacyRectangularCalloutShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public new const string LocalName = "origRoundRectCallout";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.RoundedRectangularCallout;

    public LegacyRoundedRectangularCalloutShape()
    {
    }

    public LegacyRoundedRectangularCalloutShape(LegacyRoundedRectangularCalloutShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LegacyRoundedRectangularCalloutShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private LegacyRoundedRectangularCalloutShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.RoundedRectangularCalloutShape;

    protected override Type LayerType => typeof(LegacyRoundedRectangularCalloutShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LegacyRoundedRectangularCallout;
}
