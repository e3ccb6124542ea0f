using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// The rectangular callout of older projects; the rounded legacy callout derives from it.
/// </summary>
[Serializable]
public class LegacyRectangularCalloutShape : LegacyCalloutBaseShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "origRectCallout";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.RectangularCallout;

    public LegacyRectangularCalloutShape()
    {
    }

    public LegacyRectangularCalloutShape(LegacyRectangularCalloutShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LegacyRectangularCalloutShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected LegacyRectangularCalloutShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.RectangularCalloutShape;

    protected override Type LayerType => typeof(LegacyRectangularCalloutShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LegacyRectangularCallout;
}
