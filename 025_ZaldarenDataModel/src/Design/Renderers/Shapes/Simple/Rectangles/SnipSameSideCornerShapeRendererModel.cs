/*
 * "snipSameSideCorner" variant whose constructor sets LeftCorner to 0 after the base initializers,
 * so only RightCorner keeps 0.16666667.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles
{
    [Schema(@"snipSameSideCorner")]
    public sealed class SnipSameSideCornerShapeRendererModel : DoubleCornerRectangleShapeRendererModel
    {
        public SnipSameSideCornerShapeRendererModel()
        {
            this.LeftCorner = (SingleValue)0f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SnipSameSideCornerShapeRendererModel>(deep);
        }
    }
}
