/*
 * Ranks validation outcomes from no defect to unfit to ship; members run 0 to 4 in that order, so
 * higher values are worse.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;

internal enum QuizValidationSeverity
{
    /// <summary>
    /// NonIssue is 0 and the enum default, marking a check that passed.
    /// </summary>
    [Description("The check was considered and does not fail. Use this rather than grading a non-defect as Suggestion.")]
    NonIssue,
    [Description("Polish only; the question is sound as written.")]
    Suggestion,
    [Description("A fixable quality problem that still leaves a usable, fairly scored question.")]
    Minor,
    [Description("A serious defect a reviewer would require fixing, short of making the question unfit to ship.")]
    Major,

    [Description("The question is unfit to ship as written.")]
    Blocker
}
