/*
 * Hands the requested slide ids and property names to the context provider and wraps whatever it
 * returns in a success result. The undo group is not used, so running the tool changes nothing in
 * the project.
 */
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools;

using Context;

/// <summary>
/// Gets context about the project's root slides, projected to only the requested properties.
/// </summary>
[Description("Gets context about the project's root slides, projected to only the requested properties. Request whichever per-slide properties you need via DesiredProperties. Scope with slide ids, or omit ids to include every root slide.")]
internal sealed class GetSlidesContextTool(IContextProvider contextProvider)
    : SyncToolBase<GetSlidesContextArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    /// <summary>
    /// Both arguments go through unchecked. Which slides omitted ids select, and how the properties
    /// are projected, is decided by GetSlidesContext, not here.
    /// </summary>
    protected override IToolResult Execute(string toolCallId, GetSlidesContextArgs args, IUndoGroup undoGroup) =>
        ToolResult.Success(contextProvider.GetSlidesContext(args.SlideIds, args.DesiredProperties));
}
