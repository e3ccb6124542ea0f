/*
 * Defines the smiley-face shape type. It sets its XML name, 97 by 97 default size, icon, shape
 * group, localized names, layer type and renderer type. EMF vector output is allowed only when the
 * overlay fill type is None and the base also allows it. Initialize sets the name from the default
 * type name once base initialization has run.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Enums;
using Zaldaren.Resources;
using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class SmileyFaceShape : DrawingShape
{
    public const string LocalName = "smileyFace";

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
    public SmileyFaceShape() { }

    /// <summary>
    /// This type adds no fields, so copying is left to the base.
    /// </summary>
    public SmileyFaceShape(SmileyFaceShape other, CopyOptions copyOptions)
        : base(other, copyOptions) { }

    /// <summary>
    /// Reading from XML is left entirely to the base constructor.
    /// </summary>
    public SmileyFaceShape(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <inheritdoc />
    protected override bool EmfVectored(IShapeStateInfo shapeState) => shapeState.Appearance.OverlayFillType == FillType.None && base.EmfVectored(shapeState);

    /// <inheritdoc />
    public override Size DefaultSize => new Size(97, 97);

    /// <inheritdoc />
    protected override StockImages TimeLayerIconType => StockImages.SmileyFaceShape;

    /// <inheritdoc />
    public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

    /// <inheritdoc />
    public override string PluralTriggerDescription =>
        Properties.Resources.TheSmileyFaces;

    /// <inheritdoc />
    protected override string DefaultTypeName => Properties.Resources.SmileyFace;

    /// <inheritdoc />
    protected override Type LayerType => typeof(SmileyFaceShapeLayer);

    /// <inheritdoc />
    public override ShapeRendererType ShapeRendererType => ShapeRendererType.SmileyFace;

    #region Serialization

    /// <summary>
    /// The serialization constructor is required for [Serializable]; this type adds nothing to
    /// restore.
    /// </summary>
    private SmileyFaceShape(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion
}
