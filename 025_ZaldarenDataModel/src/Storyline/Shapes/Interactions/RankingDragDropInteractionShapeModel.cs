/*
 * Ranking drag-and-drop interaction derived from the sequence drag-and-drop shape, changing only
 * its schema name, rankingDrapDropIntr, and its clone type.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("rankingDrapDropIntr")]
    public sealed class RankingDragDropInteractionShapeModel : SequenceDragDropInteractionShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<RankingDragDropInteractionShapeModel>(deep);
    }
}
