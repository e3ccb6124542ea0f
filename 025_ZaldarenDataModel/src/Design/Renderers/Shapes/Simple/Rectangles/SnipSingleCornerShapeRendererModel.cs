/*
 * "snipSingleCorner" model with a single Corner value, tagged "corner", that starts at 0.16666667.
 * It is unsealed, and the round-single-corner model derives from it and inherits that value.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles
{
    [Schema(@"snipSingleCorner")]
    public class SnipSingleCornerShapeRendererModel : DrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SnipSingleCornerShapeRendererModel>(deep); 
        }

        [Schema(@"corner")]
        public SingleValue Corner
        {
            get;
            set;
        } = (SingleValue)Defaults.Corner;

        /// <summary>
        /// Private constant read only by the Corner initializer.
        /// </summary>
        static class Defaults
        {
            public const float Corner = 0.16666667f;
        }
    }
}
