using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Shapes.Controls;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions;

/// <summary>
/// Tabs interaction shape model
/// </summary>
[Schema("tabsIntr")]
public sealed class TabsInteractionShapeModel : InteractionBaseShapeModel
{
    /// <summary>
    /// Returns a copy typed as this sealed class, so a clone keeps the tabsIntr schema name and the
    /// custom tab width.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        // CloneModel deep copies child elements when deep is true.
        return CloneModel<TabsInteractionShapeModel>(deep);
    }


    /// <summary>
    /// Gets or sets the width of the pixel.
    /// </summary>
    /// <value>The width of the pixel.</value>
    [Schema("tabW")]
    public SingleValue CustomTabWidth { get; set; } = -1f;
}
