using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.ToolResults;

/// <summary>
/// The payload a whole quiz returns to the chat.
/// </summary>
/// <param name="SuccessfulQuestions">The questions that were generated successfully.</param>
/// <param name="Failures">Human-readable descriptions of the questions that could not be produced.</param>
internal sealed record QuizChatResponse(
    IReadOnlyList<QuestionChatResponse> SuccessfulQuestions,
    IReadOnlyList<string> Failures);
