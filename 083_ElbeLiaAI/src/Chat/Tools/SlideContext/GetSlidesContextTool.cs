/*
 * Read-only chat tool that returns context for several root slides. It passes the optional id list
 * and the requested properties to the context provider and wraps the answer as a conversational
 * success. The description uses nameof, so the property name shown to the model follows any rename
 * of DesiredProperties.
 */
namespace ElbeLia.AI.Chat.Tools.SlideContext;

using System.ComponentModel;
using Analytics;
using Args;
using ElbeLia.AI.Chat.Context;
using Zaldaren.Undo;
using ToolResults;

[Description(
    $"Gets context about the project's root slides, projected to only the requested properties. Request whichever per-slide properties you need via {nameof(GetSlidesContextToolArgs.DesiredProperties)}. " +
    $"Scope with slide ids, or omit ids to include every root slide.")]
internal sealed class GetSlidesContextTool(IContextProvider contextProvider) : SyncToolBase<GetSlidesContextToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, GetSlidesContextToolArgs args, IUndoGroup undoGroup)
    {
        return ToolResult.Success(contextProvider.GetSlidesContext(args.SlideIds, args.DesiredProperties));
    }
}
