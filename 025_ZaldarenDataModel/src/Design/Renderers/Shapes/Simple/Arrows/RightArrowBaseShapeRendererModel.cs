/*
 * An empty layer with no schema name over ArrowBaseShapeRendererModel, which every arrow model
 * here derives from.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows
{
    public class RightArrowBaseShapeRendererModel : ArrowBaseShapeRendererModel
    {
    }
}
