/*
 * Gives the "leftRightArrow" renderer model its own schema name and clone type; every setting is
 * inherited from the shared arrow base.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows
{
    [Schema("leftRightArrow")]
    public sealed class LeftRightArrowShapeRendererModel : RightArrowBaseShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LeftRightArrowShapeRendererModel>(deep);
        }
    }
}
