/*
 * Random bars mask animation stored as random. It adds RandomBarsDirection under rbDir, default
 * Horizontal, alongside the Direction inherited through MaskAnimationModel.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Animations
{
    [Schema("random")]
    public sealed class RandomBarsAnimationModel : MaskAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<RandomBarsAnimationModel>(deep); }

        public RandomBarsAnimationModel() { }

        [Schema("rbDir")]
        public EnumValue<RandomBarsDirection> RandomBarsDirection { get; set; } = Enums.RandomBarsDirection.Horizontal;
    }
}
