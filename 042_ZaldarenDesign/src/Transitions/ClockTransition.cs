/*
 * Clock transition: a DirectionTransition whose type, slide transition and direction are all
 * fixed, with a 1000 ms default duration and one spoke reported through IWheelAnimation.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Design.Transitions;

[Serializable]
public sealed class ClockTransition : DirectionTransition, IWheelAnimation
{
    public const string LocalName = "clock";

    public override XName XName => LocalName;

    public override TransitionType TransitionType => TransitionType.Clock;

    public override SlideTransition SlideTransition => SlideTransition.Clock;

    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1000);

    public ClockTransition()
    {
    }

    public ClockTransition(ClockTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public ClockTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal ClockTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Only the getter is overridden, so assigning Direction still reaches the inherited setter,
    /// but reads always return Clockwise. That is also the value DirectionTransition writes as the
    /// dir attribute.
    /// </summary>
    public override Direction Direction => Direction.Clockwise;

    public int SpokeCount => 1;
}
