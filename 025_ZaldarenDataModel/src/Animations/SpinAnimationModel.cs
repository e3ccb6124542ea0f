using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Animations
{
    /// <summary>
    /// Spin animation stored as spin. It adds SpinAmount under amt, default Full, and SpinDirection
    /// under sd, default Clockwise. It is unsealed, and SpinAndGrowAnimationModel extends it with
    /// its own CloneModel override.
    /// </summary>
    [Schema("spin")]
    public class SpinAnimationModel : DirectionAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<SpinAnimationModel>(deep); }

        public SpinAnimationModel()
        {
        }

        [Schema("amt")]
        public EnumValue<SpinAmount> SpinAmount { get; set; } = Enums.SpinAmount.Full;

        [Schema("sd")]
        public EnumValue<SpinDirection> SpinDirection { get; set; } = Enums.SpinDirection.Clockwise;
    }
}
