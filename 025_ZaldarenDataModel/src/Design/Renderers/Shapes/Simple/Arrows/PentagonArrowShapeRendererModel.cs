/*
 * Stored under the schema name "pentagon", this arrow renderer model adds nothing except a clone
 * override that keeps its concrete type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows
{
    [Schema("pentagon")]
    public sealed class PentagonArrowShapeRendererModel : RightArrowBaseShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PentagonArrowShapeRendererModel>(deep);
        }
    }
}
