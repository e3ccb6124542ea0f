using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Equation;

/// <summary>
/// A not-equal sign.
/// </summary>
[Serializable]
public sealed class NotEqualShape : DrawingShape
{
    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "notEq";

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        // The display name is set after base initialization so the base cannot overwrite it.
        base.Initialize(slide);
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.NotEqual;

    public override string PluralTriggerDescription => Properties.Resources.TheNotEquals;

    public NotEqualShape()
    {
    }

    public NotEqualShape(NotEqualShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public NotEqualShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private NotEqualShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override StockImages TimeLayerIconType => StockImages.NotEqualShape;

    public override ShapeGroup ShapeGroup => ShapeGroup.Equation;

    protected override Type LayerType => typeof(NotEqualShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.NotEqual;
}
