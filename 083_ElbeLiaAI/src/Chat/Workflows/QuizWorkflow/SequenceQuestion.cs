/*
 * Models an ordering question whose options are stored already in their correct order, with a flag
 * choosing drop-down over drag-and-drop. The copy constructor lets BaseQuestion copy the shared
 * fields and then copies the flag.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using Zaldaren;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow
{
    [Description("Represents a question where the user arranges items into the correct order.")]
    internal class SequenceQuestion : BaseQuestion<Choice>
    {
        [Description("True for a drop-down sequence interaction; false for a drag-and-drop sequence interaction.")]
        public bool Drop_down { get; set; }

        /// <summary>
        /// A minimum of two items is needed, since a single item leaves nothing to order.
        /// </summary>
        [Description("Items in the correct sequential order")]
        [System.ComponentModel.DataAnnotations.MinLength(2)]
        public override List<Choice> TypedOptions { get; init; } = [];

        public SequenceQuestion() : base()
        {
        }

        public SequenceQuestion(SequenceQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            Drop_down = other.Drop_down;
        }
    }
}
