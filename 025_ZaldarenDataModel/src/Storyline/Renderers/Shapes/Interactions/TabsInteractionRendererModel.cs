/*
 * Declares the "tabsIntr" renderer, a sealed DrawingShapeRendererModel; TabsInteractionShapeModel
 * uses the same schema name.
 */
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple;

namespace Zaldaren.DataModel.Storyline.Renderers.Shapes.Interactions;

/// <summary>
/// Tab shape renderer model.
/// </summary>
[Schema("tabsIntr")]
public sealed class TabsInteractionRendererModel : DrawingShapeRendererModel
{
    protected override ModelElement CloneModel(bool deep)
    {
        // Passes its own type to the generic clone helper.
        return CloneModel<TabsInteractionRendererModel>(deep);
    }
}
