/*
 * An emphasis animation that keeps its direction as an int in the inherited AdditionalProperties,
 * under the key named by its EmphasisAnimationInfo. Reads fall back to Right when the key is
 * absent, and Initialize writes Right after the base setup.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations.Emphasis;

/// <summary>
/// Represents an emphasis animation that supports a direction.
/// </summary>
[Serializable]
public class DirectionalEmphasisAnimation : GenericEmphasisAnimation, IDirectionalEmphasisAnimation
{
    public const EmphasisDirection DefaultDirection = EmphasisDirection.Right;

    public DirectionalEmphasisAnimation(EmphasisAnimationInfo animationInfo) : base(animationInfo) { }

    public DirectionalEmphasisAnimation(DirectionalEmphasisAnimation other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public DirectionalEmphasisAnimation(XElement element, IXContext context) : base(element, context) { }

    protected DirectionalEmphasisAnimation(SerializationInfo info, StreamingContext context) : base(info, context) { }

    public EmphasisDirection Direction
    {
        get
        {
            // The null-forgiving operator relies on EmphasisAnimationInfo.Build creating this type
            // only for infos that have a DirectionPropertyName.
            var key = animationInfo.DirectionPropertyName!;
            return AdditionalProperties.Contains(key)
                ? (EmphasisDirection)AdditionalProperties[key]
                : DefaultDirection;
        }
        set
        {
            var directionProp = animationInfo.DirectionPropertyName!;
            // Stored as an int, which the getter unboxes straight back to the enum.
            SetProperty(value,
                () => Direction,
                val => AdditionalProperties[directionProp] = (int)val);
        }
    }

    protected override void Initialize()
    {
        base.Initialize();
        Direction = DefaultDirection;
    }
}
