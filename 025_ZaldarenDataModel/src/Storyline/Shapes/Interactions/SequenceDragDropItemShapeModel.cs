/*
 * A word bank item shape stored under the schema name seqDragDropItem, with no extra data and a
 * clone of its own type.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Design.Shapes.Controls;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("seqDragDropItem")]
    public sealed class SequenceDragDropItemShapeModel : WordBankItemShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<SequenceDragDropItemShapeModel>(deep);
    }
}
