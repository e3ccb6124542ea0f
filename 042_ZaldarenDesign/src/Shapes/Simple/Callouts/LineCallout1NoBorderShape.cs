using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Line callout 1 without a border.
/// </summary>
[Serializable]
public sealed class LineCallout1NoBorderShape : LineCallout1Shape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public new const string LocalName = "lnCall1NoBorder";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.LineCallout1NoBorderShape;

    public LineCallout1NoBorderShape()
    {
    }

    public LineCallout1NoBorderShape(LineCallout1NoBorderShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LineCallout1NoBorderShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private LineCallout1NoBorderShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.LineCallout1NoBorderShape;

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout1NoBorder;
}
