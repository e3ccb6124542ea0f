/*
 * Text leaf element serialized under the schema name "feedBack", cloned through the typed generic
 * helper.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("feedBack")]
    public sealed class AnswerFeedbackTextModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<AnswerFeedbackTextModel>(deep);
    }
}
