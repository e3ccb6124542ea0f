/*
 * Concrete sequence interaction using drag and drop; it is not sealed, so the ranking drag-drop
 * shape can derive from it.
 */
using System.Runtime.CompilerServices;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("seqDragDropIntr")]
    public class SequenceDragDropInteractionShapeModel : SequenceInteractionBaseShapeModel
    {

        protected override ModelElement CloneModel(bool deep) => this.CloneModel<SequenceDragDropInteractionShapeModel>(deep);
    }
}
