/*
 * Models a two-choice statement question; MinLength and MaxLength of 2 together pin the option
 * list to exactly two choices. The class adds no state beyond BaseQuestion, so its copy
 * constructor only forwards to the base.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using Zaldaren;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow
{
    [Description("A declarative statement with exactly two choices. Choices can be any two-option labels (e.g. 'True'/'False', 'Yes'/'No'). Exactly one choice must be marked Correct = true.")]
    internal class TrueFalseQuestion : BaseQuestion<Choice>
    {
        [System.ComponentModel.DataAnnotations.MinLength(2)]
        [System.ComponentModel.DataAnnotations.MaxLength(2)]
        public override List<Choice> TypedOptions { get; init; } = [];

        public TrueFalseQuestion() : base()
        {
        }

        public TrueFalseQuestion(TrueFalseQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }
    }
}
