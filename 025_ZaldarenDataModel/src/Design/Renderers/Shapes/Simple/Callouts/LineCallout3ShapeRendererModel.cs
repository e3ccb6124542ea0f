/*
 * "lnCall3" model with vertex (-0.0927835, 1.1230769) and three points appended in order. The
 * first two are at y 0.2 with x -0.0927835 and -0.17525773, and the third is (-0.17525773, 1).
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleModels;
using SysDrawing = System.Drawing;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall3")]
    public class LineCallout3ShapeRendererModel : LineCalloutBaseShapeRendererModel
    {
        public LineCallout3ShapeRendererModel()
        {
            this.Vertex = new System.Drawing.PointF(-0.0927835f, 1.1230769f);
            // Points is assigned before the appends, which go through its getter.
            this.Points = new LineCalloutPointsModel();

            this.Points.AppendChild(new PointFModel(-0.0927835f, 0.2f));
            this.Points.AppendChild(new PointFModel(-0.17525773f, 0.2f));
            this.Points.AppendChild(new PointFModel(-0.17525773f, 1f));
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout3ShapeRendererModel>(deep);
        }
    }
}
