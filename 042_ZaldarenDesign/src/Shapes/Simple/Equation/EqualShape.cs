using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Equation;

/// <summary>
/// An equal sign.
/// </summary>
[Serializable]
public sealed class EqualShape : DrawingShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "equal";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.Equal;

    public override string PluralTriggerDescription => Properties.Resources.TheEquals;

    public EqualShape()
    {
    }

    public EqualShape(EqualShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public EqualShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private EqualShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.EqualShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Equation;

    protected override Type LayerType => typeof(EqualShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Equal;
}
