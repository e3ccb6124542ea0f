/*
 * Read-only chat tool that returns context for a single slide. It forwards the required id and the
 * requested properties to the context provider and reports the answer as a successful
 * conversational result, leaving the undo group untouched.
 */
namespace ElbeLia.AI.Chat.Tools.SlideContext;

using System.ComponentModel;
using Analytics;
using Args;
using ElbeLia.AI.Chat.Context;
using Zaldaren.Undo;
using ToolResults;

[Description($"This tool can get data describing a slide from a slide ID.")]
internal sealed class GetSlideContextTool(IContextProvider contextProvider) : SyncToolBase<GetSlideContextToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, GetSlideContextToolArgs args, IUndoGroup undoGroup)
    {
        return ToolResult.Success(contextProvider.GetSlideBaseContext(args.Id, args.DesiredProperties));
    }
}
