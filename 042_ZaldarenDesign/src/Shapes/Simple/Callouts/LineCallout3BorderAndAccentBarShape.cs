using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Line callout 3 with a border and an accent bar; the accent bar variant derives from it.
/// </summary>
[Serializable]
public class LineCallout3BorderAndAccentBarShape : LineCallout3Shape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public new const string LocalName = "lnCall3BorderBar";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.LineCallout3BorderAndAccentBarShape;

    public LineCallout3BorderAndAccentBarShape()
    {
    }

    public LineCallout3BorderAndAccentBarShape(LineCallout3BorderAndAccentBarShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LineCallout3BorderAndAccentBarShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected LineCallout3BorderAndAccentBarShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.LineCallout3BorderAndAccentBarShape;

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout3BorderAndAccentBar;
}
