/*
 * Unsealed base for mask animations; subclasses supply the Schema name and the clone override.
 */
namespace Zaldaren.DataModel.Animations
{
    public class MaskAnimationModel : DirectionAnimationModel
    {
        public MaskAnimationModel() { }
    }
}
