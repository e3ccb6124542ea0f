/*
 * Base for legacy callouts that holds only a Vertex child element, stored through GetElement and
 * SetElement. The constructor sets it to (0.29896906, 1.1230769) from a private static readonly
 * PointF, and there is no ShowVertex flag.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [ChildElementInfo(typeof(VertexModel))]
    public class LegacyCalloutBaseShapeRendererModel : DrawingShapeRendererModel
    {
        public VertexModel Vertex
        {
            get { return GetElement<VertexModel>(); }
            set { SetElement(value); }
        }

        private static class Defaults
        {
            public static readonly System.Drawing.PointF Vertex = new System.Drawing.PointF(0.29896906f, 1.1230769f);
        }

        public LegacyCalloutBaseShapeRendererModel()
        {
            this.Vertex = (VertexModel)Defaults.Vertex;
        }
    }

}
