/*
 * Replaces the full text of the option named by TargetId. Unlike UpdateMatchingArg, it carries a
 * single string, for text, choice, response or true/false options.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Replaces the full text of a text option, multiple-choice option, multiple-response option, or true/false option.")]
public class UpdateTextArg : TargetedEditRequest
{
    [Description("Final learner-visible replacement text inserted unchanged. Never provide instructions, placeholders, examples, alternatives, or commentary. Use UpdateGenericArg when exact replacement text cannot be provided.")]
    public string? Text { get; set; }
}
