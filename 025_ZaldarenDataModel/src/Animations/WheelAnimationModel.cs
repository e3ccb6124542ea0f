/*
 * Wheel animation stored as wheel, adding SpokeCount under amt with default One. Spin uses the
 * same name for SpinAmount. Wheel also has the inherited Direction.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Animations
{
    [Schema("wheel")]
    public sealed class WheelAnimationModel : DirectionAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<WheelAnimationModel>(deep); }

        public WheelAnimationModel() { }

        [Schema("amt")]
        public EnumValue<SpokeCount> SpokeCount { get; set; } = Enums.SpokeCount.One;
    }
}
