/*
 * Base for callout shapes holding a Vertex child element and a ShowVertex flag, tagged "showV" and
 * true by default. The constructor sets Vertex to (0.8, 1.1230769), and derived constructors may
 * replace it afterwards.
 */
using System.Drawing;
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [ChildElementInfo(typeof(VertexModel))]
    public class CalloutBaseShapeRendererModel : DrawingShapeRendererModel
    {
        /// <summary>
        /// Stored as a child element through GetElement and SetElement, matching the
        /// ChildElementInfo attribute, rather than in a backing field.
        /// </summary>
        public VertexModel Vertex
        {
            get { return GetElement<VertexModel>(); }
            set { SetElement(value); }
        }

        public static class Defaults
        {
            public const bool ShowVertex = true;

            /// <summary>
            /// Declared static readonly rather than const, because a PointF struct cannot be a C#
            /// constant.
            /// </summary>
            public static readonly PointF Vertex = new PointF(0.8f, 1.1230769f);
        }

        [Schema(@"showV")]
        public BooleanValue ShowVertex
        {
            get;
            set;
        } = (BooleanValue)Defaults.ShowVertex;

        public CalloutBaseShapeRendererModel()
        {
            this.Vertex = (VertexModel)Defaults.Vertex;
        }
    }
}
