using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Line callout 1 with a border and an accent bar; the accent bar variant derives from it.
/// </summary>
[Serializable]
public class LineCallout1BorderAndAccentBarShape : LineCallout1Shape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public new const string LocalName = "lnCall1BorderBar";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.LineCallout1BorderAndAccentBarShape;

    public LineCallout1BorderAndAccentBarShape()
    {
    }

    public LineCallout1BorderAndAccentBarShape(LineCallout1BorderAndAccentBarShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LineCallout1BorderAndAccentBarShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected LineCallout1BorderAndAccentBarShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.LineCallout1BorderAndAccentBarShape;

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout1BorderAndAccentBar;
}
