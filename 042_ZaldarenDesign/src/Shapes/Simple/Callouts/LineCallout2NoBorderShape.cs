using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Line callout 2 without a border.
/// </summary>
[Serializable]
public sealed class LineCallout2NoBorderShape : LineCallout2Shape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public new const string LocalName = "lnCall2NoBorder";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.LineCallout2NoBorderShape;

    public LineCallout2NoBorderShape()
    {
    }

    public LineCallout2NoBorderShape(LineCallout2NoBorderShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LineCallout2NoBorderShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private LineCallout2NoBorderShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.LineCallout2NoBorderShape;

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout2NoBorder;
}
