using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Line callout 3 without a border.
/// </summary>
[Serializable]
public sealed class LineCallout3NoBorderShape : LineCallout3Shape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public new const string LocalName = "lnCall3NoBorder";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.LineCallout3NoBorderShape;

    public LineCallout3NoBorderShape()
    {
    }

    public LineCallout3NoBorderShape(LineCallout3NoBorderShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LineCallout3NoBorderShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private LineCallout3NoBorderShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.LineCallout3NoBorderShape;

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout3NoBorder;
}
