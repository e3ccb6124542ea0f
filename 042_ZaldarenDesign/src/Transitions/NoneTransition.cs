/*
 * The no-transition case: fixed None type and slide transition, a 500 ms default duration, and no
 * state of its own beyond Transition.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Design.Transitions;

[Serializable]
public sealed class NoneTransition : Transition
{
    /// <summary>
    /// One shared instance, created when the type is initialized and exposed as ITransition, so
    /// callers can use it without constructing their own.
    /// </summary>
    public static readonly ITransition Empty = new NoneTransition();

    public const string LocalName = "none";

    public override XName XName => LocalName;
    public override TransitionType TransitionType => TransitionType.None;
    public override SlideTransition SlideTransition => SlideTransition.None;

    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(500);

    public NoneTransition()
    {
    }

    public NoneTransition(NoneTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public NoneTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal NoneTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
