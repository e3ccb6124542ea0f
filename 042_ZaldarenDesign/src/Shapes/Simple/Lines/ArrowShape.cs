using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Lines;

/// <summary>
/// A straight line with an arrowhead at its end.
/// </summary>
[Serializable]
public sealed class ArrowShape : LineShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved arrows are matched by it.
    /// </summary>
    public new const string LocalName = "arrow";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = DefaultTypeName;
        // Set after the default appearance, which the base initialization applies.
        Appearance.LineStyle.ArrowEndType = ArrowType.Arrow;
    }

    protected override string DefaultTypeName => Properties.Resources.Arrow;

    public override string PluralTriggerDescription => Properties.Resources.TheArrows;

    public ArrowShape()
    {
    }

    public ArrowShape(ArrowShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public ArrowShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private ArrowShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.ArrowShape;
}
