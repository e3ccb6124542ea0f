using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Root of the line callouts, whose tip is a leader line; each concrete line callout names its own renderer.
/// </summary>
[Serializable]
public abstract class LineCalloutBaseShape : CalloutBaseShape
{
    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.LineCallout1;

    protected LineCalloutBaseShape()
    {
    }

    protected LineCalloutBaseShape(LineCalloutBaseShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    protected LineCalloutBaseShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected LineCalloutBaseShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.LineCallout1Shape;

    protected override Type LayerType => typeof(LineCalloutBaseShapeLayer);

    public abstract override ShapeRendererType ShapeRendererType { get; }
}
