/*
 * Adds two angle values, stored as "angle1" and "angle2", to the common drawing shape renderer
 * model. Both start at 0, the same values held in the private Defaults constants.
 */
namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple
{
    using Zaldaren.DataModel.SimpleTypes;

    public class ArcDrawingShapeRendererModel : DrawingShapeRendererModel
    {
        [Schema("angle1")]
        public SingleValue AngleOne { get; set; } = 0f;

        [Schema("angle2")]
        public SingleValue AngleTwo { get; set; } = 0f;


        private static class Defaults
        {
            public const float AngleOne = 0f;
            public const float AngleTwo = 0f;

        }

    }
}
