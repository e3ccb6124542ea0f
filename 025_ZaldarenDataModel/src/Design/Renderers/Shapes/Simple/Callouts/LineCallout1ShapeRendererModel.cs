/*
 * "lnCall1" model whose constructor gives the callout one point, (-0.0927835, 0.2). It also moves
 * the base vertex to (-0.39175257, 1.1230769), and the PointF converts to VertexModel without a
 * cast.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall1")]
    public class LineCallout1ShapeRendererModel : LineCalloutBaseShapeRendererModel
    {
        public LineCallout1ShapeRendererModel()
        {
            // The points container must be assigned first, because AppendChild works on whatever
            // the Points getter reads back.
            this.Points = new LineCalloutPointsModel();

            this.Points.AppendChild(new PointFModel(-0.0927835f, 0.2f));
            this.Vertex = new System.Drawing.PointF(-0.39175257f, 1.1230769f);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout1ShapeRendererModel>(deep); 
        }
    }
}
