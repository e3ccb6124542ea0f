using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Line callout with three bends in its leader line; its border and accent bar variants derive from it.
/// </summary>
[Serializable]
public class LineCallout3Shape : LineCalloutBaseShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "lnCall3";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.LineCallout3Shape;

    public LineCallout3Shape()
    {
    }

    public LineCallout3Shape(LineCallout3Shape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LineCallout3Shape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected LineCallout3Shape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.LineCallout3Shape;

    protected override Type LayerType => typeof(LineCallout3ShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout3;
}
