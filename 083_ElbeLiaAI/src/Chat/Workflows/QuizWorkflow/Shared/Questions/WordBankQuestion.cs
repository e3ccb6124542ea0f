/*
 * Defines a fill-in-the-blanks question whose Choice list forms the word pool, with a shuffle flag
 * the copy constructor copies after the base constructor runs.
 */
using Zaldaren;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

[Description("Represents a question where the learner completes blanks by choosing words from a provided list or pool.")]
internal class WordBankQuestion : BaseQuestion<Choice>
{
    public bool ShuffleChoices { get; init; }

    /// <summary>
    /// Defaults to an empty pool, which fails the MinLength(1) check until a word is added.
    /// </summary>
    [MinLength(1)] public override List<Choice> TypedOptions { get; init; } = [];

    public WordBankQuestion()
    {
    }

    public WordBankQuestion(WordBankQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        ShuffleChoices = other.ShuffleChoices;
    }
}
