/*
 * Random bars mask transition whose stored Direction selects the vertical or horizontal variant,
 * with MaskType RandomBars and a 1000 ms default duration.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Design.Transitions;

[Serializable]
public sealed class RandomBarsTransition : MaskTransition
{
    public const string LocalName = "randomBars";

    public override XName XName => LocalName;

    public override TransitionType TransitionType
    {
        get
        {
            // Only Vertical and Horizontal are accepted; any other value, for instance one copied
            // or read from a dir attribute, throws NotImplementedException when the type is
            // requested.
            return this.Direction switch
            {
                Direction.Vertical => TransitionType.RandomBarsVertical,
                Direction.Horizontal => TransitionType.RandomBarsHorizontal,
                _ => throw new NotImplementedException(),
            };
        }
    }

    public override SlideTransition SlideTransition => SlideTransition.RandomBars;

    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1000);

    public RandomBarsTransition()
    {
        // Horizontal is the default for new instances, giving RandomBarsHorizontal.
        this.Direction = Direction.Horizontal;
    }

    public RandomBarsTransition(RandomBarsTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public RandomBarsTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal RandomBarsTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override MaskType MaskType => MaskType.RandomBars;
}
