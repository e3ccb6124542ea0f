/*
 * Requests moving the choice named by TargetId to the 0-based Location without changing its
 * content; for example, Location 0 moves it to the front.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

[Description("Moves an existing choice to a new position without changing its content.")]
public class ReorderChoiceArg : TargetedEditRequest
{
    [Description("0 based index of the targed update")]
    public int Location { get; set; }

}
