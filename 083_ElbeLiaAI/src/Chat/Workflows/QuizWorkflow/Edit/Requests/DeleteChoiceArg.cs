/*
 * Requests removal of one removable item, picked by the inherited TargetId, and leaves the
 * question itself in place.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Use when the user would like to remove a single answer choice, distractor, matching pair, or other removable item from a question. Does not delete the question itself.")]
public class DeleteChoiceArg : TargetedEditRequest
{
}
