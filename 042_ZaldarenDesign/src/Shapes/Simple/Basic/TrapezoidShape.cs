/*
 * Defines the trapezoid shape type. It sets its XML name, 100 by 130 default size, icon, shape
 * group, localized names, layer type and renderer type. Initialize sets the shape's name from the
 * default type name once base initialization has run.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;
using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class TrapezoidShape : DrawingShape
{
    public const string LocalName = "trapezoid";

    /// <inheritdoc />
    protected override XName XName => (XName)LocalName;

    /// <inheritdoc />
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // Runs after base.Initialize, so the default type name overwrites any name the base
        // assigned.
        name = DefaultTypeName;
    }

    /// <summary>
    /// Creates a shape with no state of its own; the base supplies the rest, and Initialize sets
    /// the name later.
    /// </summary>
    public TrapezoidShape() { }

    /// <summary>
    /// This type adds no fields, so copying is left to the base.
    /// </summary>
    public TrapezoidShape(TrapezoidShape other, CopyOptions copyOptions)
        : base(other, copyOptions) { }

    /// <summary>
    /// Reading from XML is left entirely to the base constructor.
    /// </summary>
    public TrapezoidShape(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <inheritdoc />
    public override Size DefaultSize => new Size(100, 130);

    /// <inheritdoc />
    protected override StockImages TimeLayerIconType => StockImages.TrapezoidShape;

    /// <inheritdoc />
    public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

    /// <inheritdoc />
    public override string PluralTriggerDescription =>
        Properties.Resources.TheTrapezoids;

    /// <inheritdoc />
    protected override string DefaultTypeName => Properties.Resources.Trapezoid;

    /// <inheritdoc />
    protected override Type LayerType => typeof(TrapezoidShapeLayer);

    /// <inheritdoc />
    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Trapezoid;

    #region Serialization

    /// <summary>
    /// The serialization constructor is required for [Serializable]; this type adds nothing to
    /// restore.
    /// </summary>
    private TrapezoidShape(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion
}
