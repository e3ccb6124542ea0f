/*
 * Carries a request to insert one matching pair, a choice and its paired text, into a question.
 * The Description texts guide the model that fills these fields.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

public class AddMatchingArg : EditRequest
{
    [Description("Final learner-visible choice text inserted unchanged. Never provide instructions, placeholders, examples, alternatives, or commentary. Use UpdateGenericArg when exact text cannot be provided.")]
    public string? Choice { get; set; }

    [Description("Final learner-visible pair text inserted unchanged. Never provide instructions, placeholders, examples, alternatives, or commentary. Use UpdateGenericArg when exact text cannot be provided.")]
    public string? Pair { get; set; }

    /// <summary>
    /// A null Location appends the pair, and 0 inserts it before the current first pair.
    /// </summary>
    [Description("0-based insert position. Omit to append to end.")]
    public int? Location { get; set; }
}
