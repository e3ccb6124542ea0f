/*
 * Shape type with its own schema name; all other behaviour comes from SwfBaseShapeModel.
 */
using Zaldaren.DataModel.Design.Shapes.Controls;

namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("swf")]
    public sealed class SwfShapeModel : SwfBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SwfShapeModel>(deep);
        }
    }
}
