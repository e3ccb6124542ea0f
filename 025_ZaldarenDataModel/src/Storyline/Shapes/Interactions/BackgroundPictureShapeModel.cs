/*
 * Defines a picture shape stored under the schema name backPic, adding nothing to
 * PictureShapeModel except a clone override that keeps its own type.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Shapes;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("backPic")]
    public sealed class BackgroundPictureShapeModel : PictureShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<BackgroundPictureShapeModel>(deep);
    }
}
