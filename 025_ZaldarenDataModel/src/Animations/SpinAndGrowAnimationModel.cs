/*
 * Spin-and-grow animation stored as spinGrow. It inherits SpinAmount and SpinDirection from Spin,
 * and its own override keeps the clone type.
 */
namespace Zaldaren.DataModel.Animations
{
    [Schema("spinGrow")]
    public sealed class SpinAndGrowAnimationModel : SpinAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<SpinAndGrowAnimationModel>(deep); }

        public SpinAndGrowAnimationModel() { }
    }
}
