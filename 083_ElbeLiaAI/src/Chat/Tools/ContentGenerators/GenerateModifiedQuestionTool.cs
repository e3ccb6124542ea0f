/*
 * Returns its arguments as a successful question result, after filling in missing slide ids from
 * the iteration history held by the injected service. Reset clears that service along with the
 * base state, so history does not outlive a reset.
 */
using GenerateQuestionToolResult = ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateQuestionToolResult;
using System.Linq;
using System.ComponentModel;

using Zaldaren.Model;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.View;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;
[Description("Generates the question content after the user has iterated on it using the GenerateQuestionIterationTool.")]
internal class GenerateModifiedQuestionTool(QuestionIterationHistoryService questionIterationHistoryService) : SyncToolBase<GenerateModifiedQuestionToolArgs> {
    public override ResponseType ResponseType => ResponseType.Generation;

    protected override IToolResult Execute(string toolCallId, GenerateModifiedQuestionToolArgs args, IUndoGroup undoGroup) {
        // Null or empty SlideIds fall back to the original question's slide recorded for
        // args.QuestionIterationGuid. If no history item exists, or its slide id is null or empty,
        // SlideIds stays as it was.
        if (args.SlideIds == null || !args.SlideIds.Any()) {
            var historyData = questionIterationHistoryService.GetHistoryItem(args.QuestionIterationGuid);
            if (!string.IsNullOrEmpty(historyData?.OriginalQuestionSlideId)) {
                args.SlideIds = [historyData.OriginalQuestionSlideId];
            }
        }

        return new GenerateQuestionToolResult {
            IsSuccessful = true,
            Args = args
        };
    }

    public override void Reset() {
        base.Reset();
        questionIterationHistoryService.Reset();
    }
}
