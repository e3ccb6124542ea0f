/*
 * "frame" model with a single FrameWidth value, tagged "cx", that defaults to 0.134. Unlike
 * FrameBaseShapeRendererModel it has no height and is not sealed, and the bevel model derives from
 * it.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"frame")]
    public class FrameShapeRendererModel : DrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FrameShapeRendererModel>(deep);
        }

        static class Defaults
        {
            public const float FrameWidth = 0.134f;
        }

        [Schema(@"cx")]
        public SingleValue FrameWidth
        {
            get;
            set;
        } = (SingleValue)Defaults.FrameWidth;
    }
}
