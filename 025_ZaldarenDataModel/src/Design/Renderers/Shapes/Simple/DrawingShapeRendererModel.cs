/*
 * Defines the abstract base for simple drawing shape renderer models, which carries a "vertexSet"
 * flag that starts false. Two derived forms each add one proportion, an "offset" and a "radius",
 * and both start at 0.25.
 */
namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple
{
    using Zaldaren.DataModel.SimpleTypes;

    public abstract class DrawingShapeRendererModel : ModelCompositeElement
    {
        [Schema("vertexSet")]
        public BooleanValue VertexSet { get; set; } = false;

        private static class Defaults
        {
            public const bool VertexSet = false;
        }

        protected DrawingShapeRendererModel()
        {
        }
    }

    public class OffsetDrawingShapeRendererModel : DrawingShapeRendererModel
    {
        public OffsetDrawingShapeRendererModel()
        {
            // Offset gets its 0.25 start value in the constructor, not in a property initializer,
            // so a subclass constructor body runs afterwards and can replace it.
            Offset = 0.25f;
        }

        [Schema("offset")]
        public SingleValue Offset { get; set; }
    }

    public class RadiusDrawingShapeRendererModel : DrawingShapeRendererModel
    {
        [Schema("radius")]
        public SingleValue Radius { get; set; } = 0.25f;


        private static class Defaults
        {
            public const float Radius = 0.25f;

        }
    }
}
