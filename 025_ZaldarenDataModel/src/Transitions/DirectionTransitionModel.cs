/*
 * Abstract base for transitions that have a direction. Direction is virtual so subclasses can
 * override it, and it defaults to None.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Transitions
{
    public abstract class DirectionTransitionModel : TransitionModel
    {
        [Schema("dir")]
        public virtual EnumValue<Direction> Direction { get; set; } = Enums.Direction.None;
    }
}
