/*
 * "diagStripe" model that sets the inherited Offset to 0.5 in its constructor, after the base
 * initializers have run, and clones as its own type.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"diagStripe")]
    public sealed class DiagonalStripeShapeRendererModel : OffsetDrawingShapeRendererModel
    { 
        public DiagonalStripeShapeRendererModel()
        {
            this.Offset = (SingleValue)0.5f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DiagonalStripeShapeRendererModel>(deep); 
        }
    }
}
