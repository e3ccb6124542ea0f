/*
 * Empty abstract base shared by the sequence interactions; subclasses supply CloneModel.
 */
namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    public abstract class SequenceInteractionBaseShapeModel : InteractionBaseShapeModel
    {
    }
}
