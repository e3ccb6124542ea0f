/*
 * "noSymbol" model on the radius base. Its constructor sets Radius to 0.1875, overriding the value
 * the base initialized, and clones keep this type.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"noSymbol")]
    public sealed class NoSymbolShapeRendererModel : RadiusDrawingShapeRendererModel
    {
        public NoSymbolShapeRendererModel()
        {
            this.Radius = (SingleValue)0.1875f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<NoSymbolShapeRendererModel>(deep);
        }
    }
}
