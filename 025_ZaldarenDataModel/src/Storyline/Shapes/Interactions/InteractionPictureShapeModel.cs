/*
 * A picture shape under the schema name intrPic, with no fields of its own beyond a clone that
 * keeps its type.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Shapes;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("intrPic")]
    public sealed class InteractionPictureShapeModel : PictureShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionPictureShapeModel>(deep);
    }
}
