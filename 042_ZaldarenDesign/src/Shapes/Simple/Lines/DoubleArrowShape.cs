using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Lines;

/// <summary>
/// A straight line with an arrowhead at both ends.
/// </summary>
[Serializable]
public sealed class DoubleArrowShape : LineShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved double arrows are matched by it.
    /// </summary>
    public new const string LocalName = "dblArrow";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
        // Set after the default appearance, which the base initialization applies.
        Appearance.LineStyle.ArrowBeginType = ArrowType.Arrow;
        Appearance.LineStyle.ArrowEndType = ArrowType.Arrow;
    }

    protected override string DefaultTypeName => Properties.Resources.DoubleArrow;

    public override string PluralTriggerDescription => Properties.Resources.TheArrows;

    public DoubleArrowShape()
    {
    }

    public DoubleArrowShape(DoubleArrowShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public DoubleArrowShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private DoubleArrowShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.DoubleArrowShape;
}
