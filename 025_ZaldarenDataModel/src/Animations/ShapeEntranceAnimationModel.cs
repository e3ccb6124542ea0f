/*
 * Entrance list stored as entr. It takes its allowed animation kinds from ShapeAnimationModel, and
 * cloning keeps the entrance type.
 */
namespace Zaldaren.DataModel.Animations
{
    [Schema("entr")]
    public sealed class ShapeEntranceAnimationModel : ShapeAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<ShapeEntranceAnimationModel>(deep); }

        public ShapeEntranceAnimationModel() { }
    }
}
