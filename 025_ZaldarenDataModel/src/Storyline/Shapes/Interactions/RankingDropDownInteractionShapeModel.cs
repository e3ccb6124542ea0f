/*
 * Ranking drop-down interaction that reuses the sequence drop-down shape unchanged, except for the
 * schema name rankingDropDownIntr and a clone of its type.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("rankingDropDownIntr")]
    public sealed class RankingDropDownInteractionShapeModel : SequenceDropDownInteractionShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<RankingDropDownInteractionShapeModel>(deep);
    }
}
