/*
 * Shared base for frame-like shapes. It holds FrameWidth ("cx") and FrameHeight ("cy"), both 0.34
 * by default, and subclasses such as the check mark and L shape reset them in their constructors.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    public class FrameBaseShapeRendererModel : DrawingShapeRendererModel
    {
        static class Defaults
        {
            public const float FrameWidth = 0.34f;
            public const float FrameHeight = 0.34f;
        }

        [Schema(@"cx")]
        public SingleValue FrameWidth
        {
            get;
            set;
        } = (SingleValue)Defaults.FrameWidth;

        [Schema(@"cy")]
        public SingleValue FrameHeight
        {
            get;
            set;
        } = (SingleValue)Defaults.FrameHeight;
    }
}
