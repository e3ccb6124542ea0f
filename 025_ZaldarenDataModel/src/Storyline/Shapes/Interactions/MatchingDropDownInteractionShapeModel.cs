/*
 * Concrete drop-down matching interaction, schema name matchDropDownIntr, adding nothing to the
 * matching base except a clone of its type.
 */
using System.Runtime.CompilerServices;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("matchDropDownIntr")]
    public sealed class MatchingDropDownInteractionShapeModel : MatchingInteractionBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<MatchingDropDownInteractionShapeModel>(deep);

    }
}
