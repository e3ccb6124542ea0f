/*
 * Defines a question answered with a number, whose TypedOptions list holds the numeric criteria
 * the answer is checked against, with a flag choosing whether matching any criterion or needing
 * all criteria counts as correct.
 */
using Zaldaren;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

[Description("Represents a question where the answer is a number evaluated against a criteria.")]
internal class NumericQuestion : BaseQuestion<NumericEvaluationCriteria>
{
    [Description(
        "If $QuestionText is true only if all TypedOptions is correct then this needs to be false, otherwise if any value in TypedOptions is the correct answer set this to true(Default)")]
    public bool AnswerCorrectIfAny { get; init; }

    /// <summary>
    /// Defaults to an empty list, which fails the MinLength(1) check until at least one criterion
    /// is added.
    /// </summary>
    [MinLength(1)] public override List<NumericEvaluationCriteria> TypedOptions { get; init; } = [];

    public NumericQuestion()
    {
    }

    public NumericQuestion(NumericQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        AnswerCorrectIfAny = other.AnswerCorrectIfAny;
    }
}
