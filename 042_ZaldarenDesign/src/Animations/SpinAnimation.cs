using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Animations;

/// <summary>
/// Provides an <see cref="DirectionAnimation"/> animation.
/// </summary>
/// <seealso cref="SpinAnimation"/>
/// <seealso cref="DirectionAnimation"/> 
[Serializable]
public class SpinAnimation : DirectionAnimation, IShapeSpinAnimation
{
    /// <summary>
    /// The xml element name for this animation.
    /// </summary>
    public new const string LocalName = "spin";

    /// <inheritdoc cref="Animation.XName"/>>
    public override XName XName => LocalName;

    /// <summary>
    /// Gets the <see cref="AnimationType">type of animation</see>.
    /// </summary>
    /// <value>
    /// One of the <see cref="AnimationType"/>.
    /// </value>
    /// <seealso cref="AnimationType"/>
    public override ShapeAnimation ShapeAnimation => ShapeAnimation.Spin;

    /// <summary>
    /// Gets the <see cref="AnimationType">type of animation</see>.
    /// </summary>
    /// <value>
    /// One of the <see cref="AnimationType"/>.
    /// </value>
    /// <seealso cref="AnimationType"/>
    public override AnimationType AnimationType => AnimationType.Presentation365Spin;

    /// <summary>
    /// Gets or sets the amount to spin by.
    /// </summary>
    /// <value>One of the <see cref="SpinAmount" /> values. </value>
    public SpinAmount SpinAmount { get; set; }

    /// <summary>
    /// Direction of the turn; ClockWise is the default set in the constructor.
    /// </summary>
    public SpinDirection SpinDirection { get; set; }

    /// <summary>
    /// Gives the turn as signed degrees: positive for clockwise, negative for any other direction.
    /// </summary>
    int Zaldaren.Model.Animations.ISpinAnimation.Degrees
    {
        get
        {
            if (SpinDirection == SpinDirection.Clockwise)
            {
                // The SpinAmount value is read as a degree count by this cast.
                return (int)SpinAmount;
            }
            // Every direction other than ClockWise is taken as counter-clockwise, so the sign
            // flips.
            return -(int)SpinAmount;
        }
    }
    
    /// <summary>
    /// Plain spin never grows; SpinAndGrowAnimation overrides this to return true.
    /// </summary>
    public virtual bool Grow => false;

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinAnimation"/> class.
    /// </summary>
    public SpinAnimation()
    {
        // A new spin defaults to a full clockwise turn.
        SpinAmount = SpinAmount.Full;
        SpinDirection = SpinDirection.Clockwise;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinAnimation" /> class.
    /// </summary>
    public SpinAnimation(SpinAnimation other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // Only spin fields are copied here; direction and other shared fields are copied by the
        // base.
        SpinAmount = other.SpinAmount;
        SpinDirection = other.SpinDirection;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinAnimation" /> class.
    /// </summary>
    /// <param name="xelement">The element.</param>
    /// <param name="context">Deserialization helper methods and context data.</param>
    public SpinAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinAnimation" /> class.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    [Obsolete("Use other constructor")]
    internal SpinAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    { }

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        // Amount and direction go in the same element after the base attributes.
        var element = base.CreateXElement(writer, name);
        // amt and sd must match the names read in ReadXElement.
        element.Add(
            EnumValue.ToXAttribute("amt", SpinAmount),
            EnumValue.ToXAttribute("sd", SpinDirection));
        return element;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The base state is read first, then the spin fields from their attributes.
        SpinAmount = xelement.Attribute<SpinAmount>("amt");
        SpinDirection = xelement.Attribute<SpinDirection>("sd");
    }

    /// <summary>Populates a <see cref="SerializationInfo" /> with the data needed to serialize the target object.</summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // Legacy keys must match those checked in SetObjectData.
        info.AddValue("spinAmount", SpinAmount);
        info.AddValue("spinDirection", SpinDirection);
    }

    /// <inheritdoc />
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        object value;
        // Each call handles one entry; a match returns true at once so the base is not also asked.
        if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "spinAmount")) is not null)
        {
            SpinAmount = (SpinAmount)value;
            return true;
        }
        if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "spinDirection")) is not null)
        {
            SpinDirection = (SpinDirection)value;
            return true;
        }
        // Entries for other keys fall through to the base class.
        return base.SetObjectData(entry, c, context);
    }
}
