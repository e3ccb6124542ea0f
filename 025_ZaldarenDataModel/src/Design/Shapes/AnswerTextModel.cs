/*
 * Text leaf serialized as "text" and exposed as AnswerModel.Text.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("text")]
    public sealed class AnswerTextModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<AnswerTextModel>(deep);
    }
}
