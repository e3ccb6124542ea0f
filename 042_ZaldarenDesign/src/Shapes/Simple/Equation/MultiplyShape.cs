using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Equation;

/// <summary>
/// A multiplication sign.
/// </summary>
[Serializable]
public sealed class MultiplyShape : DrawingShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "multiply";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.Multiply;

    public override string PluralTriggerDescription => Properties.Resources.TheMultiplies;

    public MultiplyShape()
    {
    }

    public MultiplyShape(MultiplyShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public MultiplyShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private MultiplyShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.MultiplyShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Equation;

    protected override Type LayerType => typeof(MultiplyShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Multiply;
}
