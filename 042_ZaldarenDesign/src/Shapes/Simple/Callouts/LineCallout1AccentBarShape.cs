using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Line callout 1 with an accent bar and no border.
/// </summary>
[Serializable]
public sealed class LineCallout1AccentBarShape : LineCallout1BorderAndAccentBarShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public new const string LocalName = "lnCall1Bar";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.LineCallout1AccentBarShape;

    public LineCallout1AccentBarShape()
    {
    }

    public LineCallout1AccentBarShape(LineCallout1AccentBarShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LineCallout1AccentBarShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private LineCallout1AccentBarShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.LineCallout1AccentBarShape;

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout1AccentBar;
}
