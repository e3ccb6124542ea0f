/*
 * "cloudCallout" model whose constructor runs after the base constructor. It replaces the base
 * vertex (0.8, 1.1230769) with (0.9, 1.15).
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"cloudCallout")]
    public sealed class CloudCalloutShapeRendererModel : CalloutBaseShapeRendererModel
    {
        public CloudCalloutShapeRendererModel()
        {
            this.Vertex = (VertexModel)new System.Drawing.PointF(0.9f, 1.15f);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CloudCalloutShapeRendererModel>(deep);
        }
    }
}
