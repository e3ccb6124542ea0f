/*
 * Sets the correct flag, true or false, of the choice named by TargetId and leaves its text
 * untouched.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Changes whether an existing multiple-choice, multiple-response, true/false, or word-bank answer choice is correct without changing the choice text.")]
public class UpdateCorrectnessArg : TargetedEditRequest
{
    public bool Correct { get; set; }
}
