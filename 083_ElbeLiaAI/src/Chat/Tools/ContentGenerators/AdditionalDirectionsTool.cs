/*
 * Hands the requested content type straight back in a successful result and does no other work, so
 * whatever reads tool results acts on the user's choice.
 */
using AdditionalDirectionsToolResult = ElbeLia.AI.Chat.Tools.ContentGenerators.Results.AdditionalDirectionsToolResult;
using System.ComponentModel;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.View;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators;

[Description("Call this tool to get the question topic from the user.")]
internal sealed class AdditionalDirectionsTool : SyncToolBase<ContentTypeToolArgs> {
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, ContentTypeToolArgs args, IUndoGroup undoGroup) {
        // This always succeeds, and args.ContentType is copied through unchanged. Nothing is added
        // to undoGroup.
        return new AdditionalDirectionsToolResult { IsSuccessful = true, ContentType = args.ContentType };
    }
}
