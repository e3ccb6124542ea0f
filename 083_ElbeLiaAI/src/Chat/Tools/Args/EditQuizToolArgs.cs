/*
 * Wraps a batch of quiz edit requests; Edits is not required, so an omitted list binds as null
 * rather than empty.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Args;

internal class EditQuizToolArgs
{
    [Description("The list of edits to apply to the quiz questions.")]
    public EditRequest[] Edits { get; set; }
}
