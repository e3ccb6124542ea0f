using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents a path with a corner that folds.
/// </summary>
/// <seealso cref="DrawingShape" />
[Serializable]
public sealed class FoldedCornerShape : DrawingShape
{
    #region Serialization

    /// <summary>
    /// Element name in the XML form for this shape; saved shapes are matched by it.
    /// </summary>
    public const string LocalName = "foldedCorner";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    public override void Initialize(ISlideBase slide)
    {
        // Base initialization must come first so the name set below is not overwritten.
        base.Initialize(slide);

        name = DefaultTypeName;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FoldedCornerShape" /> class.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    private FoldedCornerShape(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion Serialization

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FoldedCornerShape"/> class.
    /// </summary>
    public FoldedCornerShape()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FoldedCornerShape" /> class.
    /// </summary>
    /// <param name="other">A <see cref="FoldedCornerShape" /> object to copy.</param>
    /// <param name="copyOptions">Specifies how to copy the specified <paramref name="other"/>.</param>
    public FoldedCornerShape(FoldedCornerShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FoldedCornerShape" /> class.
    /// </summary>
    /// <param name="xelement">
    /// The <see cref="XElement" /> from which the object was deserialized.
    /// </param>
    /// <param name="context">Contains out-of-band information about the current serialization state.</param>
    public FoldedCornerShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion Constructors

    #region IShape Members

    /// <inheritdoc />
    protected override StockImages TimeLayerIconType => StockImages.FrameShape;

    /// <inheritdoc />
    public override ShapeGroup ShapeGroup
    {
        get
        {
            // Listed with the plain shapes group.
            return ShapeGroup.Shape;
        }
    }

    /// <inheritdoc />
    public override string PluralTriggerDescription
    {
        get { return Properties.Resources.TheFoldedCornerShapes; }
    }

    /// <inheritdoc />
    protected override string DefaultTypeName => Properties.Resources.FoldedCorner;

    /// <inheritdoc />
    protected override Type LayerType
    {
        // The layer is created from this Type, so it needs a (Layers, IShape) constructor.
        get { return typeof(FoldedCornerShapeLayer); }
    }

    /// <inheritdoc />
    public override ShapeRendererType ShapeRendererType => ShapeRendererType.FoldedCorner;

    #endregion IShape Members
}
