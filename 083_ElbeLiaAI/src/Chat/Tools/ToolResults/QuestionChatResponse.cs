using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

namespace ElbeLia.AI.Chat.Tools.ToolResults;

/// <summary>
/// The payload a single generated quiz question returns to the chat.
/// </summary>
/// <param name="Question">The generated question.</param>
/// <param name="Sources">The cited source chunks.</param>
internal sealed record QuestionChatResponse(
    BaseQuestion Question,
    ChatReference[] Sources);
