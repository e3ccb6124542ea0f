/*
 * Requests replacing both sides of the matching pair named by TargetId.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Replaces the full content of a Matching pair. Always provide both Choice and Pair, even if only one is changing.")]
public class UpdateMatchingArg : TargetedEditRequest
{
    /// <summary>
    /// Send both Choice and Pair even when only one of them changes, because the pair's full
    /// content is replaced.
    /// </summary>
    [Description("Final learner-visible choice text inserted unchanged. Never provide instructions, placeholders, examples, alternatives, or commentary. Use UpdateGenericArg when exact text cannot be provided.")]
    public string? Choice { get; set; }
    [Description("Final learner-visible pair text inserted unchanged. Never provide instructions, placeholders, examples, alternatives, or commentary. Use UpdateGenericArg when exact text cannot be provided.")]
    public string? Pair { get; set; }
}
