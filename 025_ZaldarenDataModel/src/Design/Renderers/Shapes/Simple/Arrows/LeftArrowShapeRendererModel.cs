/*
 * Gives the "leftArrow" renderer model its own schema name and clone type; every setting is
 * inherited from the arrow base.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows
{
    [Schema("leftArrow")]
    public sealed class LeftArrowShapeRendererModel : RightArrowBaseShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LeftArrowShapeRendererModel>(deep);
        }
    }
}
