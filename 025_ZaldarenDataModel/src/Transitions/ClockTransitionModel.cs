/*
 * Declares the clock transition as a direction transition whose direction reads as clockwise and
 * whose cloning goes through its own type.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("clock")]
    public sealed class ClockTransitionModel : DirectionTransitionModel
    {
        /// <summary>
        /// The getter ignores any stored value and always yields Clockwise, while the setter still
        /// forwards assignments to the base property.
        /// </summary>
        [Schema("dir")]
        public override EnumValue<Enums.Direction> Direction { get => Enums.Direction.Clockwise; set => base.Direction = value; }

        protected override ModelElement CloneModel(bool deep) => CloneModel<ClockTransitionModel>(deep);
    }
}
