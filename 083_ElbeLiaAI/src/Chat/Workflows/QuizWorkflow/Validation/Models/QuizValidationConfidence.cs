/*
 * Grades how firmly a validation judgment is supported, in three ascending steps, each with a
 * Description stating the evidence it needs.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;

internal enum QuizValidationConfidence
{
    [Description("Speculative or preference-based; evidence is missing or weak.")]
    Low,
    
    [Description("Likely, but the supporting context is incomplete or genuinely ambiguous, so another " +
                 "careful reader could reach a different judgment.")]
    Medium,
    
    /// <summary>
    /// High is value 2; interpreting meaning does not lower it if the text is fully visible.
    /// </summary>
    [Description("Directly supported by specific learner-visible text or provided context; reasonable " +
                 "reviewers should agree. Judging what the text means rather than matching its words does " +
                 "not lower this, so long as the text is fully visible and its meaning is unambiguous.")]
    High
}
