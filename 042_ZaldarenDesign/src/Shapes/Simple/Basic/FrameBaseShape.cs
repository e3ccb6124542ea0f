using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Design.Properties;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents the base shape type for frame shapes.
/// </summary>
/// <seealso cref="DrawingShape" />
[Serializable]
public abstract class FrameBaseShape : DrawingShape
{
    #region Serialization  

    /// <inheritdoc />
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);

        // Frame shapes start out named with the localized frame type name unless a derived type
        // overrides DefaultTypeName.
        name = DefaultTypeName;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameBaseShape" /> class.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    protected FrameBaseShape(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion Serialization

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameBaseShape" /> class.
    /// </summary>
    protected FrameBaseShape()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameBaseShape" /> class.
    /// </summary>
    /// <param name="other">A <see cref="FrameBaseShape" /> object to copy.</param>
    /// <param name="copyOptions">Specifies how to copy the specified <paramref name="other"/>.</param>
    protected FrameBaseShape(FrameBaseShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameBaseShape" /> class.
    /// </summary>
    /// <param name="xelement">
    /// The <see cref="XElement" /> from which the object was deserialized.
    /// </param>
    /// <param name="context">Contains out-of-band information about the current serialization state.</param>
    protected FrameBaseShape(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion Constructors

    #region IShape Members

    /// <inheritdoc />
    public override ShapeGroup ShapeGroup
    {
        get
        {
            return ShapeGroup.Shape;
        }
    }

    /// <inheritdoc />
    protected override string DefaultTypeName => Properties.Resources.Frame;

    /// <inheritdoc />
    protected override Type LayerType
    {
        // Every frame shape gets this layer type unless a derived class overrides LayerType.
        get { return typeof(FrameBaseShapeLayer); }
    }

    #endregion IShape Members
}
