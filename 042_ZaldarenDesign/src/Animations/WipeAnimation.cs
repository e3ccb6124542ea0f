using System.Runtime.Serialization;
using System.Xml.Linq;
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
public sealed class WipeAnimation : MaskAnimation, IShapeWipeAnimation
{
    /// <summary>
    /// The xml element name for this animation.
    /// </summary>
    public new const string LocalName = "wipe";

    /// <inheritdoc cref="Animation.XName"/>>
    public override XName XName => LocalName;

    /// <inheritdoc cref="Animation.ShapeAnimation"/>
    public override ShapeAnimation ShapeAnimation => ShapeAnimation.Wipe;

    /// <inheritdoc cref="Animation.AnimationType"/>
    public override AnimationType AnimationType => AnimationType.PresentationWipe;

    /// <summary>
    /// Gets or sets ordinal direction in for <see cref="WipeDirection"/>.
    /// </summary>
    /// <value>
    /// One of the <see cref="WipeDirection" /> values.The default value is <see cref="WipeDirection.Right" />.
    /// </value>
    public WipeDirection WipeDirection { get; set; }

    /// <summary>
    /// Wipe direction is given as the general direction for shared direction code.
    /// </summary>
    Direction IDirectionAnimation.Direction => (Direction)WipeDirection;

    /// <inheritdoc cref="MaskAnimation.MaskType"/>
    public override MaskType MaskType => MaskType.Wipe;

    /// <summary>
    /// Initializes a new instance of the <see cref="WipeAnimation" /> class.
    /// </summary>
    public WipeAnimation()
    {
        // New wipes start from the right.
        WipeDirection = WipeDirection.Right;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WipeAnimation" /> class.
    /// </summary>
    public WipeAnimation(WipeAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        // Only the wipe direction is copied here; the base copies mask and shared state.
        WipeDirection = other.WipeDirection;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WipeAnimation" /> class.
    /// </summary>
    /// <param name="xelement">The element.</param>
    /// <param name="context">Deserialization helper methods and context data.</param>
    public WipeAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="WipeAnimation" /> class.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    [Obsolete("Use other constructor")]
    internal WipeAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    { }

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        // The wd attribute is added after the base attributes and must match ReadXElement.
        var element = base.CreateXElement(writer, name);
        element.Add(EnumValue.ToXAttribute("wd", WipeDirection));
        return element;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The base state is read before the wipe direction.
        WipeDirection = xelement.Attribute<WipeDirection>("wd");
    }

    /// <summary>Populates a <see cref="SerializationInfo" /> with the data needed to serialize the target object.</summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The key wipeDirection must match the one checked in SetObjectData.
        info.AddValue("wipeDirection", WipeDirection);
    }

    /// <inheritdoc />
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        object value;
        // On a match the entry is handled and true is returned; other keys go to the base.
        if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "wipeDirection")) is not null)
        {
            WipeDirection = (WipeDirection)value;
            return true;
        }
        // Base keys are restored by the base class.
        return base.SetObjectData(entry, c, context);
    }
}
