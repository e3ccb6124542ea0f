using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Animations;

/// <summary>
/// Provides an <see cref="WheelAnimation"/> animation.
/// </summary>
/// <seealso cref="MaskAnimation"/>
[Serializable]
public sealed class WheelAnimation : DirectionAnimation, IShapeWheelAnimation
{
    /// <summary>
    /// The xml element name for this animation.
    /// </summary>
    public new const string LocalName = "wheel";

    /// <inheritdoc cref="Animation.XName"/>>
    public override XName XName => LocalName;

    /// <inheritdoc cref="Animation.ShapeAnimation"/>
    public override ShapeAnimation ShapeAnimation => ShapeAnimation.Wheel;

    /// <inheritdoc cref="Animation.AnimationType"/>
    public override AnimationType AnimationType => AnimationType.PresentationWheel;

    /// <summary>
    /// Gives the spoke count as an integer by casting the enum value.
    /// </summary>
    int Model.Animations.IWheelAnimation.SpokeCount => (int)SpokeCount;

    /// <summary>
    /// Gets or sets the number of spokes used in wheel animation.
    /// </summary>
    /// <value>One of the <see cref="SpokeCount" /> values. The default value is <see cref="Enums.SpokeCount.One" />.</value>
    public SpokeCount SpokeCount { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="WheelAnimation"/> class.
    /// </summary>
    public WheelAnimation()
    {
        // New wheels start with one spoke.
        SpokeCount = SpokeCount.One;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WheelAnimation" /> class.
    /// </summary>
    public WheelAnimation(WheelAnimation other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // Only the spoke count is copied here; the base copies direction and shared state.
        SpokeCount = other.SpokeCount;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WheelAnimation" /> class.
    /// </summary>
    /// <param name="xelement">The element.</param>
    /// <param name="context">Deserialization helper methods and context data.</param>
    public WheelAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="WheelAnimation" /> class.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    [Obsolete("Use other constructor")]
    internal WheelAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    { }

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        // The spoke count is written under amt, the same name spins use for their amount.
        var element = base.CreateXElement(writer, name);
        element.Add(EnumValue.ToXAttribute("amt", SpokeCount));
        return element;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The base state is read first, then the spoke count from amt.
        SpokeCount = xelement.Attribute<SpokeCount>("amt");
    }

    /// <summary>Populates a <see cref="SerializationInfo" /> with the data needed to serialize the target object.</summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The key spokeCount must match the one checked in SetObjectData.
        info.AddValue("spokeCount", SpokeCount);
    }

    /// <inheritdoc />
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        object value;
        // On a match the entry is handled and true is returned; other keys go to the base.
        if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "spokeCount")) is not null)
        {
            SpokeCount = (SpokeCount)value;
            return true;
        }
        // Base keys are restored by the base class.
        return base.SetObjectData(entry, c, context);
    }
}
