/*
 * Declares the "whichWordIntr" shape, which reuses every WordBankInteractionShapeModel property,
 * DropSpotGuid included, under its own schema name.
 */
namespace Zaldaren.DataModel.Storyline.Shapes.Interactions;

/// <summary>
/// WhichWord interaction shape class.
/// </summary>
[Schema("whichWordIntr")]
public sealed class WhichWordInteractionShapeModel : WordBankInteractionShapeModel
{
    protected override ModelElement CloneModel(bool deep)
    {
        // Passes its own type to the generic clone helper.
        return CloneModel<WhichWordInteractionShapeModel>(deep);
    }
}
