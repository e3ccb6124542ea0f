/*
 * Carries a request to add a text option to one of several question kinds, with a correctness flag
 * and an optional insert position.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Adds a text option to a text-based question, multiple-choice question, multiple-response question, true/false question, or word-bank question.")]
public class AddTextArg : EditRequest
{
    [Description("Final learner-visible text inserted unchanged. Never provide instructions, placeholders, examples, alternatives, or commentary. Use UpdateGenericArg when exact text cannot be provided.")]
    public string? Text { get; set; }

    /// <summary>
    /// True marks the new option as a correct answer.
    /// </summary>
    public bool Correct { get; set; }

    /// <summary>
    /// Null appends; for example, 1 places the new option second.
    /// </summary>
    [Description("0-based insert position. Omit to append to end.")]
    public int? Location { get; set; }
}
