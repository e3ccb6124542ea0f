/*
 * Defines an ordering question whose TypedOptions list stores the items already in their correct
 * order, plus a flag choosing drop-down or drag-and-drop presentation.
 */
using Zaldaren;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

[Description("Represents a question where the user arranges items into the correct order.")]
internal class SequenceQuestion : BaseQuestion<TextOption>
{
    [Description(
        "True for a drop-down sequence interaction; false for a drag-and-drop sequence interaction.")]
    public bool Drop_down { get; set; }

    /// <summary>
    /// List position is the answer key, so reordering this list changes the correct sequence; at
    /// least two items are required.
    /// </summary>
    [Description("Items in the correct sequential order")]
    [MinLength(2)]
    public override List<TextOption> TypedOptions { get; init; } = [];

    public SequenceQuestion()
    {
    }

    public SequenceQuestion(SequenceQuestion other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        Drop_down = other.Drop_down;
    }
}
