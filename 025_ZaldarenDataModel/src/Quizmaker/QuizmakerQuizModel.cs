using Zaldaren.DataModel.Storyline.Quiz;

namespace Zaldaren.DataModel.Quizmaker
{
    /// <summary>
    /// A quiz of a Quizmaker project, under its own schema name beside the Storyline quizzes.
    /// </summary>
    [Schema("qmQuiz")]
    public sealed class QuizmakerQuizModel : QuizModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuizmakerQuizModel>(deep);
        }
    }
}
