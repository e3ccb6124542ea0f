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
/// <seealso cref="SwivelAnimation"/>
/// <seealso cref="DirectionAnimation"/> 
[Serializable]
public sealed class SwivelAnimation : DirectionAnimation, ISwivelAnimation
{
    /// <summary>
    /// The xml element name for this animation.
    /// </summary>
    public new const string LocalName = "swivel";

    /// <inheritdoc cref="Animation.XName"/>>
    public override XName XName => LocalName;

    /// <inheritdoc cref="Animation.ShapeAnimation"/>
    public override ShapeAnimation ShapeAnimation => ShapeAnimation.Swivel;

    /// <inheritdoc cref="Animation.AnimationType"/>
    public override AnimationType AnimationType => AnimationType.PresentationHourGlass;

    /// <summary>
    /// Swivel always fades; no property can turn the fade off.
    /// </summary>
    bool ISwivelAnimation.Fade => true;

    /// <summary>
    /// The swivel direction is always Left and is not taken from the direction set on the base
    /// class.
    /// </summary>
    Direction ISwivelAnimation.SwivelDirection => Direction.Left;

    /// <summary>
    /// Initializes a new instance of the <see cref="SwivelAnimation" /> class.
    /// </summary>
    public SwivelAnimation()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="SwivelAnimation" /> class.
    /// </summary>
    public SwivelAnimation(SwivelAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="SwivelAnimation" /> class.
    /// </summary>
    /// <param name="xelement">The element.</param>
    /// <param name="context">Deserialization helper methods and context data.</param>
    public SwivelAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="SwivelAnimation" /> class.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    [Obsolete("Use other constructor")]
    internal SwivelAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    { }
}
