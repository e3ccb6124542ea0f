/*
 * "plaque" model with a PlaqueWidth value, tagged "cx", that defaults to 0.16666667 through a
 * private constant. The CloneModel override returns a clone of this exact type.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"plaque")]
    public sealed class PlaqueShapeRendererModel : DrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PlaqueShapeRendererModel>(deep); 
        }

        static class Defaults
        {
            public const float PlaqueWidth = 0.16666667f;
        }

        [Schema(@"cx")]
        public SingleValue PlaqueWidth
        {
            get;
            set;
        } = (SingleValue)Defaults.PlaqueWidth;
    }
}
