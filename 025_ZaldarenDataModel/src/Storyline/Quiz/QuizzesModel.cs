/*
 * Holds a quiz list whose two ChildElementInfo attributes declare QuizModel and QuizmakerQuizModel
 * as its child types.
 */
using Zaldaren.DataModel.Quizmaker;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    [ChildElementInfo(typeof(QuizModel))]
    [ChildElementInfo(typeof(QuizmakerQuizModel))]
    [Schema("quizLst")]
    public sealed class QuizzesModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuizzesModel>(deep);
        }
    }
}
