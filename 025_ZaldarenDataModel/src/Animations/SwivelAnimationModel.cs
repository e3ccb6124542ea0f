/*
 * Swivel animation stored as swivel, using the inherited Direction; cloning keeps the Swivel type.
 */
namespace Zaldaren.DataModel.Animations
{
    [Schema("swivel")]
    public sealed class SwivelAnimationModel : DirectionAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<SwivelAnimationModel>(deep); }

        public SwivelAnimationModel() { }
    }
}
