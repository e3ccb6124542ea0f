/*
 * Abstract base that groups the directional mask transitions; it adds no members.
 */
namespace Zaldaren.DataModel.Transitions
{
    public abstract class MaskTransitionModel : DirectionTransitionModel
    {
    }
}
