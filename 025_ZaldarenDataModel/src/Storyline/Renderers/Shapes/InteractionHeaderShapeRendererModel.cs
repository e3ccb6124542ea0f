/*
 * Declares the "intrHdr" renderer, a sealed DrawingShapeRendererModel that adds only its own clone
 * override.
 */
namespace Zaldaren.DataModel.Storyline.Renderers.Shapes;

/// <summary>
/// InteractionHeaderShapeRendererModel class
/// </summary>
[Schema("intrHdr")]
public sealed class InteractionHeaderShapeRendererModel : Design.Renderers.Shapes.Simple.DrawingShapeRendererModel
{
    protected override ModelElement CloneModel(bool deep)
    {
        // Passes its own type to the generic clone helper.
        return CloneModel<InteractionHeaderShapeRendererModel>(deep);
    }
}
