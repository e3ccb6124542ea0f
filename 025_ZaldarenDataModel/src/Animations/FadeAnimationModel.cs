/*
 * Fade animation stored as fade, using the inherited Direction; cloning keeps the Fade type.
 */
namespace Zaldaren.DataModel.Animations
{
    [Schema("fade")]
    public sealed class FadeAnimationModel : DirectionAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<FadeAnimationModel>(deep); }

        public FadeAnimationModel() { }
    }
}
