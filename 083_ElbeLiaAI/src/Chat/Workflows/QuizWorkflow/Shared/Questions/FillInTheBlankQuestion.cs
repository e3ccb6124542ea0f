using Zaldaren;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

/// <summary>
/// Represents a question where the learner types specific words or short phrases into blanks.
/// </summary>
[Description("Represents a question where the learner types specific words or short phrases into blanks.")]
internal class FillInTheBlankQuestion : BaseQuestion<TextOption>
{
    /// <summary>
    /// Determines if the Options should be Case-Sensitive or Case-Insensitive
    /// </summary>
    public bool IsCaseSensitive { get; init; }

    /// <inheritdoc />
    [MinLength(1)]
    [Description("Accepted answer variants for the blank. Must include at least one TextOption. Each Text value should be a valid learner response supported by the source.")]
    public override required List<TextOption> TypedOptions { get; init; } = [];

    /// <inheritdoc />
    public FillInTheBlankQuestion() { }

    /// <inheritdoc />
    public FillInTheBlankQuestion(FillInTheBlankQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
=> IsCaseSensitive = other.IsCaseSensitive;
}
