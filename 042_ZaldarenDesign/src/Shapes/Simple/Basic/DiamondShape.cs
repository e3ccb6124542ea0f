using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents a diamond shape.
/// </summary>
/// <seealso cref="DrawingShape" />
[Serializable]
public sealed class DiamondShape : DrawingShape
{
    #region Serialization

    /// <summary>
    /// Element name written for and matched against this shape in the XML form; changing it stops
    /// existing saved diamonds from being read back as this type.
    /// </summary>
    public const string LocalName = "diamond";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    public override void Initialize(ISlideBase slide)
    {
        // The base runs first so that the display name set below is not overwritten by base
        // initialization.
        base.Initialize(slide);

        // A new diamond starts out named after its localized type name.
        name = DefaultTypeName;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DiamondShape" /> class.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    private DiamondShape(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion Serialization

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DiamondShape"/> class.
    /// </summary>
    public DiamondShape()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DiamondShape" /> class.
    /// </summary>
    /// <param name="other">A <see cref="DiamondShape" /> object to copy.</param>
    /// <param name="copyOptions">Specifies how to copy the specified <paramref name="other"/>.</param>
    public DiamondShape(DiamondShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DiamondShape" /> class.
    /// </summary>
    /// <param name="xelement">
    /// The <see cref="XElement" /> from which the object was deserialized.
    /// </param>
    /// <param name="context">Contains out-of-band information about the current serialization state.</param>
    public DiamondShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion Constructors

    #region IShape Members

    /// <inheritdoc />
    protected override StockImages TimeLayerIconType => StockImages.DiamondShape;

    /// <inheritdoc />
    protected override Type LayerType
    {
        // The layer type is created from this Type, so it must have a constructor taking (Layers,
        // IShape) like DiamondShapeLayer does.
        get { return typeof(DiamondShapeLayer); }
    }

    /// <inheritdoc />
    public override ShapeRendererType ShapeRendererType => ShapeRendererType.Diamond;

    /// <inheritdoc />
    public override string PluralTriggerDescription
    {
        // Plural localized wording used when a trigger description refers to diamonds.
        get { return Properties.Resources.TheDiamonds; }
    }

    /// <inheritdoc />
    protected override string DefaultTypeName => Properties.Resources.Diamond;

    #endregion IShape Members
}
