using Zaldaren;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

/// <summary>
/// Represents a drag-and-drop or drop-down matching question.
/// </summary>
[Description("Represents a drag-and-drop or drop-down matching question.")]
internal class MatchingQuestion : BaseQuestion<MatchPair>
{
    /// <summary>
    /// Gets or sets a value indicating whether this is a drop-down matching question.
    /// </summary>
    [Description("True for a drop-down matching interaction; false for a drag-and-drop matching interaction.")]
    public bool Drop_down { get; set; }

    /// <summary>
    /// Determines if the the Pair answers should be randomized.
    /// </summary>
    public bool ShuffleChoices { get; init; }

    /// <inheritdoc />
    [MinLength(2)]
    public override required List<MatchPair> TypedOptions { get; init; } = [];

    /// <inheritdoc />
    public MatchingQuestion() { }

    /// <inheritdoc />
    public MatchingQuestion(MatchingQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
{
    // The base constructor has already copied the shared fields and the options. This body adds
    // only the flags that belong to matching questions.
    Drop_down = other.Drop_down;
    // Leaving this out would make every copy fall back to the default, false, and stop shuffling.
    ShuffleChoices = other.ShuffleChoices;
}
}
