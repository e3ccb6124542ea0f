/*
 * Lists bank slide question entries as a ModelListElement with QuestionBankSlideQuestionModel
 * declared as its child type, and clones itself as its own type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    [ChildElementInfo(typeof(QuestionBankSlideQuestionModel))]
    [Schema("questionLst")]
    public sealed class QuestionBankSlideQuestionsModel : ModelListElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionBankSlideQuestionsModel>(deep);
        }
    }
}
