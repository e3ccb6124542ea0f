/*
 * Requests new question-level correct and incorrect feedback. Each field is independent, and null
 * leaves that feedback as it is.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Replaces question-level feedback text. Set unchanged feedback values to null.")]
public class UpdateQuestionFeedbackArg : EditRequest
{
    /// <summary>
    /// For example, setting only CorrectFeedback and leaving IncorrectFeedback null changes just
    /// the correct message.
    /// </summary>
    [Description("Final learner-visible correct feedback inserted unchanged, or null to leave it unchanged. Never provide instructions, placeholders, examples, alternatives, or commentary. Use UpdateGenericArg when exact feedback cannot be provided.")]
    public string? CorrectFeedback { get; set; }

    [Description("Final learner-visible incorrect feedback inserted unchanged, or null to leave it unchanged. Never provide instructions, placeholders, examples, alternatives, or commentary. Use UpdateGenericArg when exact feedback cannot be provided.")]
    public string? IncorrectFeedback { get; set; }
}
