/*
 * "lnCall2" model that starts with vertex (-0.4742268, 1.1230769) and two points, both at y 0.2.
 * The x values are -0.0927835 and then -0.17525773, and the append order gives the point order.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall2")]
    public class LineCallout2ShapeRendererModel : LineCalloutBaseShapeRendererModel
    {
        public LineCallout2ShapeRendererModel()
        {
            this.Vertex = new System.Drawing.PointF(-0.4742268f, 1.1230769f);
            // Assigned before the appends, which read the container back through the Points
            // getter.
            this.Points = new LineCalloutPointsModel();

            this.Points.AppendChild(new PointFModel(-0.0927835f, 0.2f));
            this.Points.AppendChild(new PointFModel(-0.17525773f, 0.2f));
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout2ShapeRendererModel>(deep);
        }
    }
}
