/*
 * Fallback request, derived from AiEditRequest, for edits the model must work out itself, such as
 * a change of tone, when the user gave no exact content. Exact-text edits and topic changes belong
 * to other request kinds.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Fallback edit request. Use only when no other edit argument type applies.\r\n" +
"This is for user requests that require the LLM to decide how to perform the edit, because the user did not provide exact target content.\r\n" +
"Examples: 'make it sound like a pirate', 'add another distractor', 'make this friendlier', or 'simplify the explanation'.\r\n" +
"Do not use when the user provides the exact text to add, remove, replace, or transform in a way supported by another argument type.\r\n" +
"Do not use when the user asks to change the question to a materially different topic or objective; use ReplaceQuestionArg.")]
public class UpdateGenericArg : AiEditRequest
{
    /// <summary>
    /// The prompt passes on the user's intent as given, without invented details or added
    /// constraints.
    /// </summary>
    [Description("An LLM-facing prompt describing the requested edit.\r\n" +
"Preserve the user's intent as specifically as possible.\r\n" +
"Do not assume missing details. Do not add constraints or content that the user did not request.")]
    public string? Prompt { get; set; }
}
