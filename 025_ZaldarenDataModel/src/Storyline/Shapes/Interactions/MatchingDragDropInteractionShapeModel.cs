/*
 * Concrete drag-and-drop matching interaction, schema name matchDragDropIntr, with no data beyond
 * the matching base and a typed clone.
 */
using System.Runtime.CompilerServices;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("matchDragDropIntr")]
    public sealed class MatchingDragDropInteractionShapeModel : MatchingInteractionBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<MatchingDragDropInteractionShapeModel>(deep);
    }
}
