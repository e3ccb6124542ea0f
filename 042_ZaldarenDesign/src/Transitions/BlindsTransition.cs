/*
 * Describes the blinds slide transition, a mask-based transition whose reported transition type
 * and default duration both follow Direction. Horizontal gives BlindsLeftRight at 1400 ms and
 * Vertical gives BlindsUpDown at 1600 ms. The public constructors build a new instance, copy one
 * or load one from XML, and the internal constructor rebuilds one from serialized data.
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
public sealed class BlindsTransition : MaskTransition
{
    /// <summary>
    /// XML element name, returned through XName by implicit string conversion, so the name has no
    /// XML namespace.
    /// </summary>
    public const string LocalName = "blinds";

    public override XName XName => LocalName;

    public override TransitionType TransitionType
    {
        get
        {
            return Direction switch
            {
                Direction.Horizontal => TransitionType.BlindsLeftRight,
                Direction.Vertical => TransitionType.BlindsUpDown,
                _ => throw new NotImplementedException(),
            };
        }
    }

    public override SlideTransition SlideTransition => SlideTransition.Blinds;

    public override TimeSpan DefaultDuration
    {
        get
        {
            return Direction switch
            {
                Direction.Horizontal => TimeSpan.FromMilliseconds(1400),
                Direction.Vertical => TimeSpan.FromMilliseconds(1600),
                _ => throw new NotImplementedException(),
            };
        }
    }

    /// <summary>
    /// A new instance starts Vertical, so by default it reports BlindsUpDown and a 1600 ms
    /// duration.
    /// </summary>
    public BlindsTransition()
    {
        Direction = Direction.Vertical;
    }

    public BlindsTransition(BlindsTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public BlindsTransition(XElement xelement) : base(xelement)
    {
    }

    internal BlindsTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #region MaskTransition Members
    /// <summary>
    /// The blinds mask type is used for the strip mask.
    /// </summary>
    public override MaskType MaskType => MaskType.Blinds;

    #endregion
}
