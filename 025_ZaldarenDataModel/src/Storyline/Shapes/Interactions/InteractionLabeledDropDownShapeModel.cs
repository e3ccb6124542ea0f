/*
 * A labeled drop-down shape given the schema name intrLabelDropDown; it adds no data, only a clone
 * of its own type.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Design.Shapes.Controls;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("intrLabelDropDown")]
    public sealed class InteractionLabeledDropDownShapeModel : LabeledDropDownShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionLabeledDropDownShapeModel>(deep);
    }
}
