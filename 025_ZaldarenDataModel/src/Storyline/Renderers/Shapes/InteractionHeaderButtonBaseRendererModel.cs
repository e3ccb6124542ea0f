/*
 * Empty, unsealed base over ButtonShapeRendererModel with no schema name;
 * InteractionHeaderNavButtonRendererModel derives from it.
 */
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Storyline.Shapes.Controls;

namespace Zaldaren.DataModel.Storyline.Renderers.Shapes;

public class InteractionHeaderButtonBaseRendererModel : ButtonShapeRendererModel
{
}
