/*
 * Fly animation stored as fly, using the inherited Direction; cloning keeps the Fly type.
 */
namespace Zaldaren.DataModel.Animations
{
    [Schema("fly")]
    public sealed class FlyAnimationModel : DirectionAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<FlyAnimationModel>(deep); }

        public FlyAnimationModel() { }
    }
}
