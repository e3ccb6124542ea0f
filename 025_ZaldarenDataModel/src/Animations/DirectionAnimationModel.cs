/*
 * Adds a Direction option under dir, default None, to the animation kinds that derive from it.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Animations
{
    public class DirectionAnimationModel : AnimationModel
    {
        public DirectionAnimationModel()
        {
        }

        [Schema("dir")]
        public EnumValue<Direction> Direction { get; set; } = Enums.Direction.None;
    }
}
