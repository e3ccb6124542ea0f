/*
 * Split mask transition whose stored Direction picks one of four split variants, with MaskType
 * Split and a 1500 ms default duration.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Design.Transitions;

[Serializable]
public sealed class SplitTransition : MaskTransition
{
    public const string LocalName = "split";

    public override XName XName => LocalName;

    public override SlideTransition SlideTransition => SlideTransition.Split;

    public override TransitionType TransitionType
    {
        get
        {
            // Only the four combined axis-and-way values map; plain values such as Up, Vertical or
            // Horizontal throw NotImplementedException.
            return this.Direction switch
            {
                Direction.VerticalIn => TransitionType.SplitInVertical,
                Direction.HorizontalIn => TransitionType.SplitInHorizontal,
                Direction.VerticalOut => TransitionType.SplitOutVertical,
                Direction.HorizontalOut => TransitionType.SplitOutHorizontal,
                _ => throw new NotImplementedException(),
            };
        }
    }

    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1500);

    public SplitTransition()
    {
        // HorizontalOut is the new-instance default, so a fresh split reports SplitOutHorizontal;
        // copies take the source's direction through DirectionTransition.
        this.Direction = Direction.HorizontalOut;
    }

    public SplitTransition(SplitTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public SplitTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal SplitTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override MaskType MaskType => MaskType.Split;
}
