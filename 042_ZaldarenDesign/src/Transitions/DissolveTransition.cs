/*
 * Dissolve mask transition with a fixed type and slide transition, MaskType Dissolve and a 1200 ms
 * default duration.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Design.Transitions;

[Serializable]
public sealed class DissolveTransition : MaskTransition
{
    public const string LocalName = "dissolve";

    public override XName XName => LocalName;

    public override TransitionType TransitionType => TransitionType.Dissolve;

    public override SlideTransition SlideTransition => SlideTransition.Dissolve;

    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1200);

    public DissolveTransition()
    {
    }

    public DissolveTransition(DissolveTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public DissolveTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal DissolveTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override MaskType MaskType => MaskType.Dissolve;

    /// <summary>
    /// Getter-only override: reads return None whatever the inherited setter or the dir attribute
    /// stored, and None is what gets written back as dir.
    /// </summary>
    public override Direction Direction => Direction.None;
}
