using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Equation;

/// <summary>
/// A plus sign.
/// </summary>
[Serializable]
public sealed class PlusShape : DrawingShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "plus";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.Plus;

    public override string PluralTriggerDescription => Properties.Resources.ThePluses;

    public PlusShape()
    {
    }

    public PlusShape(PlusShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public PlusShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private PlusShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.PlusShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Equation;

    protected override Type LayerType => typeof(PlusShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Plus;
}
