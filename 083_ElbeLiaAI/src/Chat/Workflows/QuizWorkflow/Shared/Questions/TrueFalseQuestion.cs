/*
 * Defines a two-choice question built on Choice options, with validation fixing the option count
 * at two; its copy constructor adds nothing beyond the base copy.
 */
using Zaldaren;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

[Description(
    "A declarative statement with exactly two choices. Choices can be any two-option labels (e.g. 'True'/'False', 'Yes'/'No'). Exactly one choice must be marked Correct = true.")]
internal class TrueFalseQuestion : BaseQuestion<Choice>
{
    /// <summary>
    /// Together these reject, for example, a list of one or three choices.
    /// </summary>
    [MinLength(2)]
    [MaxLength(2)]
    public override List<Choice> TypedOptions { get; init; } = [];

    public TrueFalseQuestion()
    {
    }

    public TrueFalseQuestion(TrueFalseQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }
}
