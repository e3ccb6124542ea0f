/*
 * Models a question whose blanks are filled from a supplied pool of choices, requiring at least
 * one option and carrying a ShuffleChoices flag. The copy constructor lets BaseQuestion copy the
 * shared fields and then copies the flag, which can be assigned there even though it is init-only.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using Zaldaren;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow
{
    [Description("Represents a question where the learner completes blanks by choosing words from a provided list or pool.")]
    internal class WordBankQuestion : BaseQuestion<Choice>
    {
        public bool ShuffleChoices { get; init; }

        [System.ComponentModel.DataAnnotations.MinLength(1)]
        public override List<Choice> TypedOptions { get; init; } = [];


        public WordBankQuestion() : base()
        {
        }

        public WordBankQuestion(WordBankQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            ShuffleChoices = other.ShuffleChoices;
        }
    }
}
