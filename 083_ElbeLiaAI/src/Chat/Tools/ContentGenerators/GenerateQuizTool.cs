/*
 * A chat tool for quiz generation that does no generating itself: it only passes the model's
 * arguments on in a result.
 */
using System.ComponentModel;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;

[Description(
    "Generates the quiz content after the necessary information has been collected. " +
    "Always start the process by making a tool call on ChooseContentTool, " +
    "and always be sure to ask the user for directions using the AdditionalDirectionsTool.")]
internal sealed class GenerateQuizTool : SyncToolBase<GenerateQuizToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Generation;

    /// <summary>
    /// Always reports success with the arguments unchanged; GenerateQuizToolViewModel.Initialize
    /// later starts the actual generation from these Args.
    /// </summary>
    protected override IToolResult Execute(string toolCallId, GenerateQuizToolArgs args, IUndoGroup undoGroup)
    {
        return new GenerateQuizToolResult
        {
            IsSuccessful = true,
            Args = args,
        };
    }
}
