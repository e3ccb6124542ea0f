/*
 * Newsflash transition whose TransitionType and SlideTransition stay fixed whatever Direction
 * holds, with a 1000 ms default duration.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Design.Transitions;

/// <summary>
/// Newsflash transition whose direction defaults to clockwise.
/// </summary>
[Serializable]
public sealed class NewsflashTransition : DirectionTransition
{
    public const string LocalName = "newsflash";

    public override XName XName => LocalName;

    public override TransitionType TransitionType => TransitionType.Newsflash;

    public override SlideTransition SlideTransition => SlideTransition.Newsflash;

    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1000);

    public NewsflashTransition()
    {
        // Direction has no effect on the reported type here, but it is still written and read as
        // the dir attribute and copied by the copy constructor.
        this.Direction = Direction.Clockwise;
    }

    public NewsflashTransition(NewsflashTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public NewsflashTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal NewsflashTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
