using Zaldaren;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

/// <summary>
/// Represents a question where the user selects exactly ONE correct answer.
/// </summary>
[Description("Represents a question where the user selects exactly ONE correct answer.")]
internal class MultipleChoiceQuestion : BaseQuestion<Choice>
{
    /// <summary>
    /// Gets or sets a value indicating whether to randomize the answer choices.
    /// </summary>
    public bool ShuffleChoices { get; init; }

    /// <inheritdoc />
    [MinLength(2)]
    public override required List<Choice> TypedOptions { get; init; } = [];

    /// <inheritdoc />
    public MultipleChoiceQuestion() { }

    /// <inheritdoc />
    public MultipleChoiceQuestion(MultipleChoiceQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
=> ShuffleChoices = other.ShuffleChoices;
}
