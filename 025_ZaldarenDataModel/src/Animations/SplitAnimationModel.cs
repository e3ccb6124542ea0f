using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Animations
{
    /// <summary>
    /// Split mask animation stored as split, adding SplitDirection under sd with default
    /// VerticalIn. In the spin classes, sd names SpinDirection.
    /// </summary>
    [Schema("split")]
    public sealed class SplitAnimationModel : MaskAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<SplitAnimationModel>(deep); }

        public SplitAnimationModel() { }

        [Schema("sd")]
        public EnumValue<SplitDirection> SplitDirection { get; set; } =
            Enums.SplitDirection.VerticalIn;
    }
}
