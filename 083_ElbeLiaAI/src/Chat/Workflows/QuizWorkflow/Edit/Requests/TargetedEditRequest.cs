/*
 * Base for edits aimed at one option within a question, adding TargetId to the inherited
 * QuestionSlideId.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

public abstract class TargetedEditRequest : EditRequest
{
    [Description("Required: Copy the exact ID of the option being edited from the current question. Do not use a question ID, slide ID, or source shape ID.")]
    public string? TargetId { get; set; }
}
