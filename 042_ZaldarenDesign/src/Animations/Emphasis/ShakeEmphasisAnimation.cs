/*
 * Shake emphasis animation with no state of its own: it reports Shake as its type and
 * shakeEmphasisAnimation as its XML name. It forwards its new, copy, XML and SerializationInfo
 * constructors to EmphasisAnimation, which holds every value and the default duration.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations.Emphasis;

[Serializable]
internal sealed class ShakeEmphasisAnimation : EmphasisAnimation
{
    public const string LocalName = "shakeEmphasisAnimation";
        
    public override ShapeEmphasisAnimation EmphasisType => ShapeEmphasisAnimation.Shake;

    protected override XName XName => LocalName;

    public ShakeEmphasisAnimation()
    {
    }

    public ShakeEmphasisAnimation(ShakeEmphasisAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public ShakeEmphasisAnimation(XElement element, IXContext context)
        : base(element, context)
    {
    }

    public ShakeEmphasisAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
