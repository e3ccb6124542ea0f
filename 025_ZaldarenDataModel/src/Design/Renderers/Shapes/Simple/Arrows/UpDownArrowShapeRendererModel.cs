/*
 * Gives the "upDownArrow" renderer model its own schema name and clone type; every setting is
 * inherited from the shared arrow base.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows
{
    [Schema("upDownArrow")]
    public sealed class UpDownArrowShapeRendererModel : RightArrowBaseShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<UpDownArrowShapeRendererModel>(deep);
        }
    }
}
