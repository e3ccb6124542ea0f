/*
 * Abstract base for mask-driven transitions: it fixes MaskSettingName to MaskShape and leaves
 * MaskType to each subclass, while Direction handling comes from DirectionTransition.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model.Animations;

namespace Zaldaren.Design.Transitions;

public abstract class MaskTransition : DirectionTransition, IMaskTransition
{
    public MaskSettingName MaskSettingName => MaskSettingName.MaskShape;

    /// <summary>
    /// Each subclass here returns a constant, except ShapeTransition, which picks the value by
    /// shape.
    /// </summary>
    public abstract Enums.MaskType MaskType { get; }

    protected MaskTransition()
    {
    }

    protected MaskTransition(MaskTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    protected MaskTransition(XElement xelement)
        : base(xelement)
    {
    }

    protected MaskTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
