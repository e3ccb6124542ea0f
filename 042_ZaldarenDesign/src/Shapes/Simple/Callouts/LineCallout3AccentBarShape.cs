using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Line callout 3 with an accent bar and no border.
/// </summary>
[Serializable]
public sealed class LineCallout3AccentBarShape : LineCallout3BorderAndAccentBarShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public new const string LocalName = "lnCall3Bar";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.LineCallout3AccentBarShape;

    public LineCallout3AccentBarShape()
    {
    }

    public LineCallout3AccentBarShape(LineCallout3AccentBarShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LineCallout3AccentBarShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private LineCallout3AccentBarShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.LineCallout3AccentBarShape;

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout3AccentBar;
}
