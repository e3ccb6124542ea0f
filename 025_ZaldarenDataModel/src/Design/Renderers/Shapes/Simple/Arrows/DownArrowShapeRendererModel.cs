/*
 * The "downArrow" renderer model. It adds nothing to its arrow base, and seals the clone override
 * as well as the class.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows
{
    [Schema("downArrow")]
    public sealed class DownArrowShapeRendererModel : RightArrowBaseShapeRendererModel
    {
        protected sealed override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DownArrowShapeRendererModel>(deep);
        }
    }
}
