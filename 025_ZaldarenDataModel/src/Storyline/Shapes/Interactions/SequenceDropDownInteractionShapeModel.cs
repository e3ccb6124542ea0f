/*
 * Sequence interaction using drop-downs, left unsealed so the ranking drop-down shape can inherit
 * from it.
 */
using System.Runtime.CompilerServices;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("seqDropDownIntr")]
    public class SequenceDropDownInteractionShapeModel : SequenceInteractionBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<SequenceDropDownInteractionShapeModel>(deep);
    }
}
