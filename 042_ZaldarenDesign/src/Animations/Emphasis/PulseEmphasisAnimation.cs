/*
 * Pulse emphasis animation that contributes only its EmphasisType and the pulseEmphasisAnimation
 * element name. All four constructors hand off to EmphasisAnimation, so duration, amount, easing
 * and the property bag are stored, copied and serialized there, and only the parameterless
 * constructor picks up the 750 ms default.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations.Emphasis;

[Serializable]
internal sealed class PulseEmphasisAnimation : EmphasisAnimation
{
    public const string LocalName = "pulseEmphasisAnimation";

    public override ShapeEmphasisAnimation EmphasisType => ShapeEmphasisAnimation.Pulse;

    protected override XName XName => LocalName;

    public PulseEmphasisAnimation()
    {
    }

    public PulseEmphasisAnimation(PulseEmphasisAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public PulseEmphasisAnimation(XElement element, IXContext context)
        : base(element, context)
    {
    }

    public PulseEmphasisAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
