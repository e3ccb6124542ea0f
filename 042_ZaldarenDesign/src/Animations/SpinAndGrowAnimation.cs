using System.Runtime.Serialization;
using System.Xml.Linq;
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
public sealed class SpinAndGrowAnimation : SpinAnimation
{
    /// <summary>
    /// The xml element name for this animation.
    /// </summary>
    public new const string LocalName = "spinGrow";

    /// <inheritdoc cref="Animation.XName"/>>
    public override XName XName => LocalName;

    /// <summary>
    /// Gets the <see cref="AnimationType">type of animation</see>.
    /// </summary>
    /// <value>
    /// One of the <see cref="AnimationType"/>.
    /// </value>
    /// <seealso cref="AnimationType"/>
    public override ShapeAnimation ShapeAnimation => ShapeAnimation.SpinAndGrow;

    /// <summary>
    /// Gets the <see cref="AnimationType">type of animation</see>.
    /// </summary>
    /// <value>
    /// One of the <see cref="AnimationType"/>.
    /// </value>
    /// <seealso cref="AnimationType"/>
    public override AnimationType AnimationType => AnimationType.ShapeSpinGrow;

    /// <inheritdoc cref="SpinAnimation.Grow"/>
    public override bool Grow => true;

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinAndGrowAnimation"/> class.
    /// </summary>
    public SpinAndGrowAnimation()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinAndGrowAnimation" /> class.
    /// </summary>
    public SpinAndGrowAnimation(SpinAndGrowAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinAndGrowAnimation" /> class.
    /// </summary>
    /// <param name="xelement">The element.</param>
    /// <param name="context">Deserialization helper methods and context data.</param>
    public SpinAndGrowAnimation(XElement xelement, IXContext context) : base(xelement, context) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinAndGrowAnimation" /> class.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
    /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization. This parameter is reserved and can be <see langword="null" />.</param>
    [Obsolete("Use other constructor")]
    internal SpinAndGrowAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    { }
}
