/*
 * Shrink emphasis animation that adds nothing beyond its Shrink type and the
 * shrinkEmphasisAnimation element name. Every constructor defers to EmphasisAnimation, so copying,
 * saving, history snapshots and the default 750 ms duration all behave exactly as in that base
 * class.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations.Emphasis;

[Serializable]
internal sealed class ShrinkEmphasisAnimation : EmphasisAnimation
{
    public const string LocalName = "shrinkEmphasisAnimation";

    public override ShapeEmphasisAnimation EmphasisType => ShapeEmphasisAnimation.Shrink;

    protected override XName XName => LocalName;

    public ShrinkEmphasisAnimation()
    {
    }

    public ShrinkEmphasisAnimation(ShrinkEmphasisAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public ShrinkEmphasisAnimation(XElement element, IXContext context)
        : base(element, context)
    {
    }

    public ShrinkEmphasisAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
