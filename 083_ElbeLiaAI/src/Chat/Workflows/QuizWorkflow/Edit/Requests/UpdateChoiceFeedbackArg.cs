/*
 * Requests new feedback text for the one choice named by TargetId. The description limits it to
 * multiple-choice and word-bank choices and sends inexact wording to UpdateGenericArg.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Replaces the feedback shown when the learner picks one specific choice. Only valid for multiple-choice and word-bank choices.")]
public class UpdateChoiceFeedbackArg : TargetedEditRequest
{
    [Description("Final learner-visible feedback for this one choice inserted unchanged. Never provide instructions, placeholders, examples, alternatives, or commentary. Use UpdateGenericArg when exact feedback cannot be provided.")]
    public string? Feedback { get; set; }
}
