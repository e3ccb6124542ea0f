/*
 * The "chevron" arrow renderer model. Its constructor sets the inherited HeadWidth to 0.5f, which
 * the other arrow models here leave unchanged.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows
{
    [Schema("chevron")]
    public sealed class ChevronShapeRendererModel : RightArrowBaseShapeRendererModel
    {
        public ChevronShapeRendererModel()
        {
            HeadWidth = 0.5f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ChevronShapeRendererModel>(deep);
        }
    }
}
