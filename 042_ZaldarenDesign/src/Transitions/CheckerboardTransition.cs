/*
 * Describes the checkerboard slide transition, whose reported transition type follows Direction
 * while its default duration stays at 2500 ms for every direction. The constructors build a new
 * instance, copy one, load one from XML or rebuild one from serialized data.
 */
#nullable enable
using System.Runtime.Serialization;
using Zaldaren.Enums;
using Zaldaren.Model.Transitions;
using System.Xml.Linq;
using Zaldaren.Timeline;
using System;

namespace Zaldaren.Design.Transitions;

[Serializable]
public sealed class CheckerboardTransition : DirectionTransition
{

    /// <summary>
    /// XML element name, exposed through XName by implicit conversion.
    /// </summary>
    public const string LocalName = "checker";

    public override XName XName => LocalName;

    /// <summary>
    /// Horizontal maps to across and Vertical maps to down. Anything else throws
    /// when read.
    /// </summary>
    public override TransitionType TransitionType => Direction switch
    {
        Direction.Horizontal => TransitionType.CheckerboardAcross,
        Direction.Vertical => TransitionType.CheckerboardDown,
        _ => throw new NotImplementedException(),
    };

    public override SlideTransition SlideTransition => SlideTransition.Checkerboard;

    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(2500);

    /// <summary>
    /// A new instance starts Horizontal, so it reports CheckerboardAcross until Direction is
    /// changed.
    /// </summary>
    public CheckerboardTransition()
    {
        Direction = Direction.Horizontal;
    }

    public CheckerboardTransition(CheckerboardTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public CheckerboardTransition(XElement xelement) : base(xelement)
    {
    }

    internal CheckerboardTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
