/*
 * Abstract base for Cover and Push that presents them as offset animations: Offset is fixed at 0,
 * and the explicit IAnimation members report AnimationType Offset and allow full mask usage.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model.Animations;

namespace Zaldaren.Design.Transitions;

public abstract class OffsetTransition : DirectionTransition, IOffsetAnimation
{
    public int Offset => 0;

    /// <summary>
    /// Explicit implementations are reachable only through an IAnimation reference.
    /// </summary>
    AnimationType IAnimation.AnimationType => AnimationType.Offset;

    bool IAnimation.AllowFullMaskUsage => true;

    protected OffsetTransition()
    {
    }

    protected OffsetTransition(OffsetTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    protected OffsetTransition(XElement xelement)
        : base(xelement)
    {
    }

    protected OffsetTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
