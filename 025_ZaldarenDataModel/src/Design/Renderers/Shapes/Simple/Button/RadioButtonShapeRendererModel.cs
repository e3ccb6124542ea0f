/*
 * "radio" model deriving from the checked-button base, with a CloneModel override that returns a
 * clone of this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button
{
    [Schema(@"radio")]
    public sealed class RadioButtonShapeRendererModel : CheckedButtonShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RadioButtonShapeRendererModel>(deep); 
        }
    }
}
