/*
 * Leaf text element for a combo box's cached text, serialized under cachedText.
 */
namespace Zaldaren.DataModel.Design.Shapes.Controls;

[Schema("cachedText")]
public sealed class ComboBoxShapeCachedTextModel : ModelLeafTextElement
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<ComboBoxShapeCachedTextModel>(deep);
}
