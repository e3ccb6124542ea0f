/*
 * A control shape stored as seqDragSL that adds no fields and overrides only the clone, so copies
 * keep this type.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Design.Shapes.Controls;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("seqDragSL")]
    public sealed class SequenceDragDropSLShapeModel : ControlShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<SequenceDragDropSLShapeModel>(deep);
    }
}
