using Zaldaren;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

/// <summary>
/// Represents a question where the user selects ONE OR MORE correct answers.
/// </summary>
[Description("Represents a question where the user selects ONE OR MORE correct answers.")]
internal class MultipleResponseQuestion : BaseQuestion<Choice>
{
    /// <summary>
    /// Determines whether to randomize the options list.
    /// </summary>
    public bool ShuffleChoices { get; init; }

    /// <inheritdoc />
    [MinLength(2)]
    public override required List<Choice> TypedOptions { get; init; } = [];

    /// <inheritdoc />
    public MultipleResponseQuestion() { }

    /// <inheritdoc />
    public MultipleResponseQuestion(MultipleResponseQuestion other, CopyOptions copyOptions) : base(other, copyOptions) 
=> ShuffleChoices = other.ShuffleChoices;
}
