/*
 * Gives the "rightArrow" renderer model its own schema name and clone type; every setting is
 * inherited from the arrow base.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows
{
    [Schema("rightArrow")]
    public sealed class RightArrowShapeRendererModel : RightArrowBaseShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RightArrowShapeRendererModel>(deep);
        }
    }
}
