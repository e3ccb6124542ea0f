/*
 * "roundSameSideCorner" variant of the two-corner rectangle. Its constructor sets LeftCorner to 0,
 * so a new instance starts with only RightCorner at 0.16666667.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles
{
    [Schema(@"roundSameSideCorner")]
    public sealed class RoundSameSideCornerShapeRendererModel : DoubleCornerRectangleShapeRendererModel
    {
        public RoundSameSideCornerShapeRendererModel()
        {
            this.LeftCorner = (SingleValue)0f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RoundSameSideCornerShapeRendererModel>(deep);
        }
    }
}
