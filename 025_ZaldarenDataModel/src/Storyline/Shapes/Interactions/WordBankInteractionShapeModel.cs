using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Shapes.Controls;
using System;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions;

/// <summary>
/// WordBank interaction shape class.
/// </summary>
[Schema("wordBankIntr")]
public class WordBankInteractionShapeModel : InteractionBaseShapeModel
{
    /// <summary>
    /// Derived shapes override this again, so the clone type here only applies to plain word bank
    /// shapes.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        // Guid.Empty in DropSpotGuid means no drop spot is linked yet.
        return CloneModel<WordBankInteractionShapeModel>(deep);
    }


    /// <summary>
    /// Gets or sets the Drop Spot GUID.
    /// </summary>
    /// <value>The Drop Spot GUID.</value>
    [Schema("dropSpotG")]
    public GuidValue DropSpotGuid { get; set; } = System.Guid.Empty;
}
