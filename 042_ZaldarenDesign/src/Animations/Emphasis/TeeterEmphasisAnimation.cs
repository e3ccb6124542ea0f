/*
 * Teeter emphasis animation that adds a starting direction. The direction is kept in the base
 * property bag under teeterDirection rather than in a field, so it is saved, restored and copied
 * along with that bag.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations.Emphasis;

[Serializable]
internal sealed class TeeterEmphasisAnimation : EmphasisAnimation, IShapeTeeterAnimation
{
    public const string LocalName = "teeterEmphasisAnimation";

    public override ShapeEmphasisAnimation EmphasisType => ShapeEmphasisAnimation.Teeter;

    /// <summary>
    /// Gets or sets the direction in which the teeter animation should start.
    /// </summary>
    /// <value>The teeter direction.</value>
    public TeeterDirection TeeterDirection
    {
        get
        {
            // An absent key means Left, so a default direction never needs a stored entry.
            if (!this.AdditionalProperties.Contains(TeeterDirectionProp))
            {
                return DefaultTeeterDirection;
            }
            return (TeeterDirection)this.AdditionalProperties[TeeterDirectionProp];
        }
        set
        {
            if (this.TeeterDirection == value) return;
            // Stored as the enum's integer value and unboxed straight back to TeeterDirection by
            // the getter.
            this.AdditionalProperties[TeeterDirectionProp] = (int)value;
            this.MakeDirty();
        }
    }

    protected override XName XName => LocalName;

    public const string TeeterDirectionProp = "teeterDirection";

    private const TeeterDirection DefaultTeeterDirection = TeeterDirection.Left;

    public TeeterEmphasisAnimation()
    {
    }

    public TeeterEmphasisAnimation(TeeterEmphasisAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public TeeterEmphasisAnimation(XElement element, IXContext context)
        : base(element, context)
    {
    }

    public TeeterEmphasisAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();
        // Left equals the getter's fallback, so this assignment returns early and stores nothing,
        // though the getter has already created the empty bag.
        this.TeeterDirection = TeeterDirection.Left;
    }
}
