/*
 * Cover transition built on OffsetTransition, where the stored Direction selects one of eight
 * cover TransitionType values; new instances start at Up, and copies take the source's direction
 * through DirectionTransition's copy constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Design.Transitions;

[Serializable]
public sealed class CoverTransition : OffsetTransition
{
    public const string LocalName = "cover";

    public override XName XName => LocalName;

    public override TransitionType TransitionType
    {
        get
        {
            // Only the four straight and four diagonal directions map; any other stored value,
            // such as Clockwise, makes this getter throw NotImplementedException.
            return this.Direction switch
            {
                Direction.Left => TransitionType.CoverLeft,
                Direction.Right => TransitionType.CoverRight,
                Direction.Up => TransitionType.CoverUp,
                Direction.Down => TransitionType.CoverDown,
                Direction.UpLeft => TransitionType.CoverUpLeft,
                Direction.UpRight => TransitionType.CoverUpRight,
                Direction.DownLeft => TransitionType.CoverDownLeft,
                Direction.DownRight => TransitionType.CoverDownRight,
                _ => throw new NotImplementedException(),
            };
        }
    }

    public override SlideTransition SlideTransition => SlideTransition.Cover;

    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1000);

    public CoverTransition()
    {
        // Sets the default before any read, so a fresh instance reports CoverUp.
        this.Direction = Direction.Up;
    }

    public CoverTransition(CoverTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public CoverTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal CoverTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
