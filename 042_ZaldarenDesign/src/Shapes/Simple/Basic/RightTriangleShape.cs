/*
 * Defines the right-triangle shape type. It sets the shape's XML name, default left and bottom
 * text alignment, timeline icon, localized names, and the layer and renderer types used to display
 * it. Initialize sets the shape's name from the default type name once base initialization has
 * run.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Resources;
using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class RightTriangleShape : DrawingShape
{
    public const string LocalName = "rightTriangle";

    /// <inheritdoc />
    protected override XName XName => (XName)LocalName;

    /// <inheritdoc />
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // Runs after the base call, so this default name overwrites any name the base assigned.
        name = DefaultTypeName;
    }

    /// <summary>
    /// Creates a shape with no state of its own; the base supplies the rest, and Initialize sets
    /// the name later.
    /// </summary>
    public RightTriangleShape() { }

    /// <summary>
    /// This type adds no fields, so copying is left to the base.
    /// </summary>
    public RightTriangleShape(RightTriangleShape other, CopyOptions copyOptions)
        : base(other, copyOptions) { }

    /// <summary>
    /// Reading from XML is left entirely to the base constructor.
    /// </summary>
    public RightTriangleShape(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <inheritdoc />
    public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Left;

    /// <inheritdoc />
    public override VerticalAlign DefaultVerticalAlign => VerticalAlign.Bottom;

    /// <inheritdoc />
    protected override StockImages TimeLayerIconType => StockImages.RightTriangleShape;

    /// <inheritdoc />
    protected override Type LayerType => typeof(RightTriangleShapeLayer);

    /// <inheritdoc />
    public override ShapeRendererType ShapeRendererType => ShapeRendererType.RightTriangle;

    /// <inheritdoc />
    public override string PluralTriggerDescription =>
        Properties.Resources.TheTriangles;

    /// <inheritdoc />
    protected override string DefaultTypeName => Properties.Resources.RightTriangle;

    #region Serialization

    /// <summary>
    /// The serialization constructor is required for the type's [Serializable] runtime
    /// deserialization; this type adds no fields to restore.
    /// </summary>
    private RightTriangleShape(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion
}
