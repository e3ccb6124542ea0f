/*
 * Push transition built on OffsetTransition; the stored Direction picks one of four push types,
 * new instances start at Left, and the default duration is 1000 ms. Unlike its siblings, the class
 * is not sealed.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Design.Transitions;

[Serializable]
public class PushTransition : OffsetTransition
{
    public const string LocalName = "push";

    public override XName XName => LocalName;

    public override TransitionType TransitionType
    {
        get
        {
            // Only Left, Right, Up and Down map; a diagonal such as UpLeft, which CoverTransition
            // accepts, throws NotImplementedException here.
            return this.Direction switch
            {
                Direction.Left => TransitionType.PushLeft,
                Direction.Right => TransitionType.PushRight,
                Direction.Up => TransitionType.PushUp,
                Direction.Down => TransitionType.PushDown,
                _ => throw new NotImplementedException(),
            };
        }
    }

    public override SlideTransition SlideTransition => SlideTransition.Push;

    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1000);

    public PushTransition()
    {
        this.Direction = Direction.Left;
    }

    public PushTransition(PushTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public PushTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal PushTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
