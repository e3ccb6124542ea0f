/*
 * Empty abstract base grouping the matching interactions; it leaves CloneModel abstract.
 */
namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    public abstract class MatchingInteractionBaseShapeModel : InteractionBaseShapeModel
    {
    }
}
