/*
 * A dissolve mask transition whose Direction always reads as None.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("dissolve")]
    public sealed class DissolveTransitionModel : MaskTransitionModel
    {
        [Schema("dir")]
        public override EnumValue<Direction> Direction
        {
            // The getter ignores the stored value: a set goes to the base field, but reads still
            // return None.
            get { return Enums.Direction.None; }
            set { base.Direction = value; }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DissolveTransitionModel>(deep);
        }
    }
}
