using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Equation;

/// <summary>
/// A division sign.
/// </summary>
[Serializable]
public sealed class DivisionShape : DrawingShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "div";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.Division;

    public override string PluralTriggerDescription => Properties.Resources.TheDivides;

    public DivisionShape()
    {
    }

    public DivisionShape(DivisionShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public DivisionShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private DivisionShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.DivisionShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Equation;

    protected override Type LayerType => typeof(DivisionShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Division;
}
