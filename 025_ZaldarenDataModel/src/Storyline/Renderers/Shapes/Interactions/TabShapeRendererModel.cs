/*
 * Declares the "tab" button renderer, a sealed ButtonShapeRendererModel whose only member is its
 * clone override.
 */
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Shapes.Controls;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;

namespace Zaldaren.DataModel.Storyline.Renderers.Shapes.Interactions;

/// <summary>
/// Tab shape renderer model.
/// </summary>
[Schema("tab")]
public sealed class TabShapeRendererModel : ButtonShapeRendererModel
{
    /// <summary>
    /// Each sealed model overrides CloneModel to hand its own concrete type to the shared generic
    /// helper.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<TabShapeRendererModel>(deep);
    }
}
