/*
 * A text box shape under the schema name intrTitleTextBox; it adds no fields and clones as its own
 * type.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Shapes;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("intrTitleTextBox")]
    public sealed class InteractionTitleTextBoxShapeModel : TextBoxShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionTitleTextBoxShapeModel>(deep);
    }
}
