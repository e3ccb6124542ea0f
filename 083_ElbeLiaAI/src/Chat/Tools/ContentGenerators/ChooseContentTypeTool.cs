/*
 * Picks a result class from the requested content type, so the user can be asked how generated
 * content should be delivered. Quiz and Summary each map to their own result class. Every other
 * type becomes a failure result with a message, so consumers can tell the three outcomes apart by
 * the result type.
 */
using ChooseContentTypeToolResult = ElbeLia.AI.Chat.Tools.ContentGenerators.Results.ChooseContentTypeToolResult;
using GenerateQuizChooseContentTypeToolResult = ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateQuizChooseContentTypeToolResult;
using GenerateSummaryChooseContentTypeToolResult = ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateSummaryChooseContentTypeToolResult;
using System.ComponentModel;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.View;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

[Description("Call this tool to get the output delivery or layout the user wants. For quizzes, call it when preview reports missing delivery, before requesting source slides. For summaries, call it after the user has specified source slides.")]
internal sealed class ChooseContentTypeTool : SyncToolBase<ContentTypeToolArgs> {
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, ContentTypeToolArgs args, IUndoGroup undoGroup) {
        // Example: Quiz with IsSingleQuestion = true gives a successful quiz result that carries
        // the flag and awaits a reply. Summary gives a plain success of the summary type, and this
        // code does not set AwaitsUserReply for it.
        return args.ContentType switch {
            ContentGenerationType.Quiz => new GenerateQuizChooseContentTypeToolResult {
                IsSuccessful = true,
                IsSingleQuestion = args.IsSingleQuestion,
                AwaitsUserReply = true,
            },
            ContentGenerationType.Summary => ToolResult.Success<GenerateSummaryChooseContentTypeToolResult>(),
            _ => ToolResult.Failure<ChooseContentTypeToolResult>("Only Quiz and Summary content types have this option.")
        };
    }
}
