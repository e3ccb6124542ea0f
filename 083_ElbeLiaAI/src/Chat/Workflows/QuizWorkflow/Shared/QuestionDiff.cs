using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

/// <summary>
/// A question before and after a change. Before is null for a new question.
/// </summary>
internal sealed record QuestionDiff(BaseQuestion? Before, BaseQuestion After);
