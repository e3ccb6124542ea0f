/*
 * Uncover slide transition, saved under the "uncover" element name and reporting itself as
 * SlideTransition.Uncover. It maps each of eight compass directions to the matching wipe
 * TransitionType and starts with Direction.Up. Its constructors leave copying, XML reading and
 * deserialization to OffsetTransition.
 */
using Zaldaren.Enums;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Transitions;

/// <summary>
/// Represents a wiping effect that can be used as a slide transition.
/// </summary>
[Serializable]
public class UncoverTransition : OffsetTransition
{
    /// <summary>
    /// Element name returned by XName and matched by TransitionFactory when reading XML.
    /// </summary>
    public const string LocalName = "uncover";

    /// <inheritdoc/>
    public override XName XName => LocalName;

    /// <inheritdoc/>
    public override TransitionType TransitionType => Direction switch
    {
        Direction.Right => TransitionType.PP_WIPE_FROM_RIGHT,
        Direction.UpRight => TransitionType.PP_WIPE_FROM_UPRIGHT,
        Direction.DownRight => TransitionType.PP_WIPE_FROM_DOWNRIGHT,
        Direction.Left => TransitionType.PP_WIPE_FROM_LEFT,
        Direction.Up => TransitionType.PP_WIPE_FROM_TOP,
        Direction.DownLeft => TransitionType.PP_WIPE_FROM_DOWNLEFT,
        Direction.UpLeft => TransitionType.PP_WIPE_FROM_UPLEFT,
        Direction.Down => TransitionType.PP_WIPE_FROM_BOTTOM,
        _ => throw new NotImplementedException()
    };
    public override SlideTransition SlideTransition => SlideTransition.Uncover;

    /// <inheritdoc/>
    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1000);

    /// <summary>
    /// Up gives PP_WIPE_FROM_TOP; a direction outside the eight compass values, such as In, makes
    /// TransitionType throw NotImplementedException.
    /// </summary>
    public UncoverTransition() : base()
    {
        Direction = Direction.Up;
    }

    public UncoverTransition(UncoverTransition other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public UncoverTransition(XElement xelement) : base(xelement) { }

    internal UncoverTransition(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
