/*
 * Result reported to the chat after a question preview attempt: history key, success flag, failure
 * text and follow-up prompt.
 */
using System;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

public class GenerateQuestionIterationPreviewReturnValue
{
    public Guid QuestionIterationGuid { get; set; }
    public bool Success { get; set; }
    public string? FailureMessage { get; set; }
    public string? PromptToUser { get; set; }
}
