/*
 * Passes the requested slide id and desired properties straight to the context provider and
 * returns its output as the tool result.
 */
using System.ComponentModel;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools;



[Description("This tool can get data describing a slide from a slide ID.")]
internal sealed class GetSlideContextTool : SyncToolBase<GetSlideContextArgs>
{
    private readonly IContextProvider contextProvider;

    /// <inheritdoc />
    public override ResponseType ResponseType => ResponseType.Conversation;

    public GetSlideContextTool(IContextProvider contextProvider)
    {
        this.contextProvider = contextProvider;
    }

    /// <inheritdoc />
    protected override IToolResult Execute(string toolCallId, GetSlideContextArgs args, IUndoGroup undoGroup)
    {
        // No validation happens here, so whatever GetSlideBaseContext returns, including for an
        // unknown id, is wrapped as a success.
        return ToolResult.Success(contextProvider.GetSlideBaseContext(args.Id, args.DesiredProperties));
    }
}
