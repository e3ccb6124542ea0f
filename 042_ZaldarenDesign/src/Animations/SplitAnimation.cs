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
public sealed class SplitAnimation : MaskAnimation, IShapeSplitAnimation
{
    /// <summary>
    /// The xml element name for this animation.
    /// </summary>
    public new const string LocalName = "split";

    /// <inheritdoc cref="Animation.XName"/>>
    public override XName XName => LocalName;

    /// <inheritdoc />
    public override ShapeAnimation ShapeAnimation => ShapeAnimation.Split;

    /// <summary>
    /// Gets or sets the direction of the split animation.
    /// </summary>
    /// <value>One of the <see cref="SplitDirection" /> values.</value>
    /// <seealso cref="SplitDirection"/>
    public SplitDirection SplitDirection { get; set; }

    /// <inheritdoc cref="Animation.AnimationType"/>
    public override AnimationType AnimationType => AnimationType.PresentationSplit;

    /// <summary>
    /// Split direction is given as the general direction so shared direction code can use it.
    /// </summary>
    Direction IDirectionAnimation.Direction => (Direction)SplitDirection;

    /// <inheritdoc cref="MaskAnimation.MaskType"/>
    public override MaskType MaskType => MaskType.Split;

    /// <summary>
    /// Initializes a new instance of the <see cref="SplitAnimation"/> class.
    /// </summary>
    public SplitAnimation()
    {
        // New splits start horizontal, outwards.
        SplitDirection = SplitDirection.HorizontalOut;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SplitAnimation" /> class.
    /// </summary>
    public SplitAnimation(SplitAnimation other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // Only the split direction is copied here; the base copies the mask and shared state.
        SplitDirection = other.SplitDirection;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SplitAnimation" /> class.
    /// </summary>
    /// <param name="xelement">The element.</param>
    /// <param name="context">Deserialization helper methods and context data.</param>
    public SplitAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="SplitAnimation" /> class.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    [Obsolete("Use other constructor")]
    internal SplitAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    { }

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        // The sd attribute is added after the base attributes and must match ReadXElement.
        var element = base.CreateXElement(writer, name);
        element.Add(EnumValue.ToXAttribute("sd", SplitDirection));
        return element;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        // The base state is read before the split direction.
        base.ReadXElement(xelement, context);
        SplitDirection = xelement.Attribute<SplitDirection>("sd");
    }

    /// <summary>Populates a <see cref="SerializationInfo" /> with the data needed to serialize the target object.</summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The key splitDirection must match the one checked in SetObjectData.
        info.AddValue("splitDirection", SplitDirection);
    }

    /// <inheritdoc />
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        object value;
        // On a match the entry is handled and true is returned; other keys go to the base.
        if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "splitDirection")) is not null)
        {
            SplitDirection = (SplitDirection)value;
            return true;
        }
        // Base keys such as shared animation state are restored there.
        return base.SetObjectData(entry, c, context);
    }
}
