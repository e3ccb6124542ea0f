/*
 * Exit list stored as exit, allowing the same animation kinds as the entrance list.
 */
namespace Zaldaren.DataModel.Animations
{
    [Schema("exit")]
    public sealed class ShapeExitAnimationModel : ShapeAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<ShapeExitAnimationModel>(deep); }

        public ShapeExitAnimationModel() { }
    }
}
