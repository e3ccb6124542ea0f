/*
 * Float animation with FloatDirection, default Ascend, stored under dir. Because it derives from
 * AnimationModel, no inherited Direction also claims that name.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Animations
{
    [Schema("float")]
    public sealed class FloatAnimationModel : AnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<FloatAnimationModel>(deep); }

        public FloatAnimationModel() { }

        [Schema("dir")]
        public EnumValue<FloatDirection> FloatDirection { get; set; } = Enums.FloatDirection.Ascend;
    }
}
