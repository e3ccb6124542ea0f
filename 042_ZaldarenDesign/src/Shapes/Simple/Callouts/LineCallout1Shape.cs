using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Line callout with one bend in its leader line; its border and accent bar variants derive from it.
/// </summary>
[Serializable]
public class LineCallout1Shape : LineCalloutBaseShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "lnCall1";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.LineCallout1;

    public LineCallout1Shape()
    {
    }

    public LineCallout1Shape(LineCallout1Shape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LineCallout1Shape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected LineCallout1Shape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.LineCallout1Shape;

    protected override Type LayerType => typeof(LineCallout1ShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout1;
}
