/*
 * Returns its summary arguments in a successful result. The order of the ChooseContentTool and
 * AdditionalDirectionsTool calls is only asked of the model through the description; this code
 * does not check it.
 */
using GenerateSummaryToolResult = ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateSummaryToolResult;
using System.ComponentModel;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;

[Description("Generates the summary content after the necessary information has been collected. Always start the process by making a tool call on ChooseContentTool, and always be sure to ask the user for directions using the AdditionalDirectionsTool.")]
internal sealed class GenerateSummaryTool : SyncToolBase<GenerateSummaryToolArgs> {
    public override ResponseType ResponseType => ResponseType.Generation;

    /// <summary>
    /// No argument checks are made, and args reach the result as given.
    /// </summary>
    protected override IToolResult Execute(string toolCallId, GenerateSummaryToolArgs args, IUndoGroup undoGroup) {
        return new GenerateSummaryToolResult {
            IsSuccessful = true,
            Args = args
        };
    }
}
