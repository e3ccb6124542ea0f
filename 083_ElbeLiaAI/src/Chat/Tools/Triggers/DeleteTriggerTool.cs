/*
 * Deletes one trigger from a slide for a chat tool call. It resolves the slide id, looks the
 * trigger up on that slide's root slide and removes it through the project model helper. An
 * unknown slide or trigger yields a failure message naming the ids; success reports both ids.
 */
using System.ComponentModel;
using System.Globalization;
using Zaldaren.Design;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Tools.Triggers.Args;

namespace ElbeLia.AI.Chat.Tools.Triggers;

[Description("Deletes a trigger from a slide. IMPORTANT: Before you use this tool, ask the user if they are sure they want to remove the trigger!")]
internal sealed class DeleteTriggerTool : SyncToolBase<DeleteTriggerToolArgs>
{
    private readonly ProjectModelHelper projectModelHelper;
    public override ResponseType ResponseType => ResponseType.Generation;

    public DeleteTriggerTool(ProjectModelHelper projectModelHelper)
    {
        this.projectModelHelper = projectModelHelper;
    }

    protected override IToolResult Execute(string toolCallId, DeleteTriggerToolArgs args, Zaldaren.Undo.IUndoGroup undoGroup)
    {
        var slideBase = projectModelHelper.GetSlideBaseFromId(args.SlideId);

        if (slideBase is null)
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Slide with id '{0}' not found.", args.SlideId)); 
        }

        // The lookup uses the root slide, not the slide returned for the id.
        var trigger = projectModelHelper.GetTriggerFromId(args.TriggerId, slideBase.RootSlide);

        if (trigger is null)
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Trigger with id '{0}' not found on slide with id '{1}'.", args.TriggerId, args.SlideId));
        }
        
        projectModelHelper.DeleteTrigger(trigger);

        return ToolResult.Success(string.Format(CultureInfo.InvariantCulture, "Trigger with id '{0}' deleted from slide with id '{1}'.", args.TriggerId, args.SlideId));
    }
}
