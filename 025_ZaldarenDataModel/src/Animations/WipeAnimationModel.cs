/*
 * Wipe mask animation stored as wipe. It adds WipeDirection under wd, default Bottom, alongside
 * the Direction inherited through MaskAnimationModel.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Animations
{
    [Schema("wipe")]
    public sealed class WipeAnimationModel : MaskAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<WipeAnimationModel>(deep); }

        public WipeAnimationModel() { }

        [Schema("wd")]
        public EnumValue<WipeDirection> WipeDirection { get; set; } = Enums.WipeDirection.Bottom;
    }
}
