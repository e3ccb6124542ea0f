/*
 * "checkMark" model built on the frame base. Its constructor replaces the inherited 0.34 frame
 * width and height with 0.25 each.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"checkMark")]
    public sealed class CheckMarkShapeRendererModel : FrameBaseShapeRendererModel
    {
        /// <summary>
        /// This body runs after the base property initializers, so 0.25 replaces the 0.34 from the
        /// base defaults.
        /// </summary>
        public CheckMarkShapeRendererModel()
        {
            this.FrameWidth = (SingleValue)0.25f;
            this.FrameHeight = (SingleValue)0.25f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CheckMarkShapeRendererModel>(deep); 
        }
    }
}
