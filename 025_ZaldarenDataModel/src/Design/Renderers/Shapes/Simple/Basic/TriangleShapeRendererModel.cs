/*
 * "triangle" model with one Vertex value, tagged "v", that starts at 0.5 from a private constant.
 * CloneModel returns a clone typed as this class.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"triangle")]
    public sealed class TriangleShapeRendererModel : DrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TriangleShapeRendererModel>(deep);
        }

        /// <summary>
        /// Private constant read only by the Vertex initializer.
        /// </summary>
        static class Defaults
        {
            public const float Vertex = 0.5f;
        }

        [Schema(@"v")]
        public SingleValue Vertex
        {
            get;
            set;
        } = (SingleValue)Defaults.Vertex;
    }
}
