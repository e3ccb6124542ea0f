/*
 * Base model for arrow shapes holding two single-precision values. TailHeight is tagged "cy" and
 * HeadWidth "cx", and both start at 0.5 through property initializers.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows
{
    public class ArrowBaseShapeRendererModel : DrawingShapeRendererModel
    {
        /// <summary>
        /// Supplies the constants for the two initializers. It is nested without an access
        /// modifier, so only this class can read it.
        /// </summary>
        static class Defaults
        {
            public const float TailHeight = 0.5f;

            public const float HeadWidth = 0.5f;
        }

        [Schema(@"cy")]
        public SingleValue TailHeight
        {
            get;
            set;
        } = (SingleValue)Defaults.TailHeight;

        [Schema(@"cx")]
        public SingleValue HeadWidth
        {
            get;
            set;
        } = (SingleValue)Defaults.HeadWidth;
    }
}
