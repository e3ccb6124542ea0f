/*
 * Leaf text element holding a combo box's correct answer text, schema name correctText.
 */
namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("correctText")]
public sealed class ComboBoxShapeCorrectAnswerTextModel : ModelLeafTextElement
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<ComboBoxShapeCorrectAnswerTextModel>(deep);
}
