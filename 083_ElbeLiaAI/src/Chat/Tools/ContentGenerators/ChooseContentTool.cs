/*
 * Returns its arguments, including the optional initial slide selection, inside a success result
 * that is marked to wait for the user. Whatever reads the result drives the slide picker.
 */
using ChooseContentToolResult = ElbeLia.AI.Chat.Tools.ContentGenerators.Results.ChooseContentToolResult;
using System.ComponentModel;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
[Description("Shows UI to pick source slides for a quiz or question. The optional defaultSelectedSlideIds field controls which regular scene slides are checked initially: null checks all, an empty array checks none, and a populated array checks matching slides.")]
internal sealed class ChooseContentTool : SyncToolBase<ChooseContentToolArgs> {
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, ChooseContentToolArgs args, IUndoGroup undoGroup) {
        var result = ToolResult.Success<ChooseContentToolResult>();
        result.Args = args;
        // Marks the turn as waiting for the user's pick. The args are passed through untouched, so
        // a null, empty or filled default selection reaches the consumer exactly as given.
        result.AwaitsUserReply = true;
        return result;
    }
}
