/*
 * "checkBox" model that adds only a CloneModel override to the checked-button base, so clones keep
 * this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button
{
    [Schema(@"checkBox")]
    public sealed class CheckBoxShapeRendererModel : CheckedButtonShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CheckBoxShapeRendererModel>(deep); 
        }
    }
}
