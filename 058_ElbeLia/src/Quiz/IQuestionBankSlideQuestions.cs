using Zaldaren.History;

namespace ElbeLia.Quiz;

/// <summary>
/// The questions a question bank slide draws from, in their order.
/// </summary>
public interface IQuestionBankSlideQuestions : IHistoryCollectionBase<IQuestionBankSlideQuestion>
{
}
