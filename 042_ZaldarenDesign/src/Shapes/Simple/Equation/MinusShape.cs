using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Equation;

/// <summary>
/// A minus sign.
/// </summary>
[Serializable]
public sealed class MinusShape : DrawingShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "minus";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.Minus;

    public override string PluralTriggerDescription => Properties.Resources.TheMinuses;

    public MinusShape()
    {
    }

    public MinusShape(MinusShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public MinusShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private MinusShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.MinusShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Equation;

    protected override Type LayerType => typeof(MinusShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Minus;
}
