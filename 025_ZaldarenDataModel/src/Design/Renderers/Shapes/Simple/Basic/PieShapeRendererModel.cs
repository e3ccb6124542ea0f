/*
 * "pie" model with the same starting angles as the arc model, -90 and 0, written through fully
 * qualified SingleValue casts.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"pie")]
    public sealed class PieShapeRendererModel : ArcDrawingShapeRendererModel
    {
        public PieShapeRendererModel()
        {
            this.AngleOne = (SimpleTypes.SingleValue)(-90f);
            this.AngleTwo = (SimpleTypes.SingleValue)0f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PieShapeRendererModel>(deep);
        }
    }
}
