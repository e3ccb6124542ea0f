/*
 * Grow-and-turn animation stored as growTurn, using the inherited Direction; cloning keeps the
 * GrowAndTurn type.
 */
namespace Zaldaren.DataModel.Animations
{
    [Schema("growTurn")]
    public sealed class GrowAndTurnAnimationModel : DirectionAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<GrowAndTurnAnimationModel>(deep); }

        public GrowAndTurnAnimationModel() { }
    }
}
