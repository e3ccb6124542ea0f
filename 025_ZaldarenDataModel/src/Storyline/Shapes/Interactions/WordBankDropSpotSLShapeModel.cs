/*
 * Declares the "wordBnkDropSpotSL" drop spot, a sealed WordBankDropSpotShapeModel that adds no
 * properties, only its own schema name and clone override.
 */
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.DataModel.Storyline.Shapes.Controls;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions;

/// <summary>
/// WordBank interaction drop spot shape class.
/// </summary>
[Schema("wordBnkDropSpotSL")]
public sealed class WordBankDropSpotSLShapeModel : WordBankDropSpotShapeModel
{
    protected override ModelElement CloneModel(bool deep)
    {
        // Passes its own type to the generic clone helper.
        return CloneModel<WordBankDropSpotSLShapeModel>(deep);
    }
}
