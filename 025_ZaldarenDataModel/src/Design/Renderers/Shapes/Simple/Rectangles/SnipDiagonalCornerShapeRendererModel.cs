/*
 * "snipDiagCorner" variant whose constructor zeroes LeftCorner, leaving RightCorner at its
 * 0.16666667 default. Clones keep this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles
{
    [Schema(@"snipDiagCorner")]
    public sealed class SnipDiagonalCornerShapeRendererModel : DoubleCornerRectangleShapeRendererModel
    {
        public SnipDiagonalCornerShapeRendererModel()
        {
            this.LeftCorner = (SimpleTypes.SingleValue)0f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SnipDiagonalCornerShapeRendererModel>(deep); 
        }
    }
}
