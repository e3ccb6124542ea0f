using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Animations;

/// <summary>
/// Provides an <see cref="MaskAnimation"/> animation.
/// </summary>
/// <seealso cref="MaskAnimation"/>
[Serializable]
public sealed class ShapeMaskAnimation : MaskAnimation, IShapeMaskAnimation
{
    /// <summary>
    /// The xml element name for this animation.
    /// </summary>
    public new const string LocalName = "shpMask";

    /// <inheritdoc cref="Animation.XName"/>>
    public override XName XName => LocalName;

    /// <inheritdoc />
    public override ShapeAnimation ShapeAnimation => ShapeAnimation.Shape;

    /// <inheritdoc />
    public override AnimationType AnimationType
    {
        // Each mask shape maps to its own animation type, so a new ShapeMask value must get a case
        // here or this getter throws.
        get
        {
            switch (Mask)
            {
                case ShapeMask.Circle:
                    return AnimationType.ShapeEllipseMask;
                case ShapeMask.Box:
                    return AnimationType.ShapeRectangleMask;
                case ShapeMask.Diamond:
                    return AnimationType.ShapeDiamondMask;
                case ShapeMask.Plus:
                    return AnimationType.ShapePlusMask;
                default:
                    // Reached only for a Mask value with no case above, such as an undefined value
                    // cast into the enum.
                    throw new NotImplementedException();
            }
        }
    }

    /// <summary>
    /// Gets or sets ordinal direction in for <see cref="MaskDirection"/>.
    /// </summary>
    /// <value>
    /// One of the <see cref="global::Zaldaren.Enums.ShapeMaskDirection" /> values. The default value is <see cref="ShapeMaskDirection.Out" />.
    /// </value>
    public ShapeMaskDirection MaskDirection { get; set; }

    /// <summary>
    /// Gets or sets shape for mask.
    /// </summary>
    public ShapeMask Mask { get; set; }

    /// <summary>
    /// Gives the mask direction through the shared direction interface, so code that reads any
    /// direction animation sees In or Out.
    /// </summary>
    Direction IDirectionAnimation.Direction => (Direction)MaskDirection;

    /// <inheritdoc cref="MaskAnimation.MaskType"/>
    public override MaskType MaskType => (MaskType)Mask;

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeMaskAnimation"/> class.
    /// </summary>
    public ShapeMaskAnimation(bool exit)
    {
        // An exit mask starts as Out and an entrance mask as In, so the shape moves the matching
        // way when it shows or hides.
        MaskDirection = exit ? ShapeMaskDirection.Out : ShapeMaskDirection.In;
        // Box is the default shape; Circle, Diamond and Plus must be set after
        // construction.
        Mask = ShapeMask.Box;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeMaskAnimation"/> class.
    /// </summary>
    public ShapeMaskAnimation(ShapeMaskAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        // Only the two mask fields are copied here; the base constructor copies the shared
        // animation state.
        MaskDirection = other.MaskDirection;
        Mask = other.Mask;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeMaskAnimation"/> class.
    /// </summary>
    /// <param name="xelement">The element.</param>
    /// <param name="context">Serialization helper methods and context data.</param>
    public ShapeMaskAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeMaskAnimation"/> class.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    [Obsolete("Use other constructor")]
    internal ShapeMaskAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        // The base writes the shared attributes first and this adds the mask attributes to the
        // same element.
        var element = base.CreateXElement(writer, name);
        // The attribute names maskDir and mask must match the names read back in ReadXElement.
        element.Add(EnumValue.ToXAttribute("maskDir", MaskDirection), EnumValue.ToXAttribute("mask", Mask));
        return element;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        // The base reads the shared state before the mask fields are set from the attributes.
        base.ReadXElement(xelement, context);
        MaskDirection = xelement.Attribute<ShapeMaskDirection>("maskDir");
        Mask = xelement.Attribute<ShapeMask>("mask");
    }

    /// <summary>Populates a <see cref="SerializationInfo" /> with the data needed to serialize the target object.</summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // These keys differ from the XML attribute names and must match the keys checked in
        // SetObjectData.
        info.AddValue("maskDirection", MaskDirection);
        info.AddValue("mask", Mask);
    }

    /// <inheritdoc />
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        object value;
        // One entry is handled per call; return true as soon as a key matches so the entry is not
        // passed on.
        if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "maskDirection")) is not null)
        {
            MaskDirection = (ShapeMaskDirection)value;
            return true;
        }
        if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "mask")) is not null)
        {
            Mask = (ShapeMask)value;
            return true;
        }
        // Keys not handled here go to the base class so its fields are also restored.
        return base.SetObjectData(entry, c, context);
    }
}
