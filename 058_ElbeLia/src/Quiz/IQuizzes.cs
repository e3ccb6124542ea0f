/*
 * Combines a history-tracked collection of quizzes with XML serialization and a settable quiz
 * manager.
 */
using Zaldaren.Design.Publish;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Quiz
{
    public interface IQuizzes : IHistoryCollectionBase<IQuiz>, IXSerializable
    {
        IQuizManager QuizManager { get; set; }
    }
}
