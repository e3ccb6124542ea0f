using System.ComponentModel;
using System.Globalization;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Manages a hidden note that persists between tool calls. Use this to record your current thinking, progress, or plans.
/// The note is visible only to you in subsequent turns, not to the user. Use 'set' or 'edit' to add/update the note, 'remove' to clear it.
/// </summary>
[Description("Manages a hidden note that persists between tool calls. Use this to record your current thinking, progress, or plans. The note is visible only to you in subsequent turns, not to the user. Use 'set' or 'edit' to add/update the note, 'remove' to clear it.")]
internal sealed class HiddenNoteTool(IHiddenNoteService hiddenNoteService) : SyncToolBase<HiddenNoteArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    /// <summary>
    /// Set and Edit behave identically: both replace the whole note.
    /// </summary>
    protected override IToolResult Execute(string toolCallId, HiddenNoteArgs args, IUndoGroup undoGroup) =>
        args.Action switch
        {
            HiddenNoteAction.Set or HiddenNoteAction.Edit =>
                Set(args),
            HiddenNoteAction.Remove =>
                Remove(),
            _ =>
                ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Unknown action: {0}", args.Action))
        };

    private IToolResult Set(HiddenNoteArgs args)
    {
        // A null content stores an empty note rather than clearing it; only Remove clears.
        hiddenNoteService.SetNote(args.Content ?? string.Empty);
        return ToolResult.Success("Note saved. It will be available to you in the next turn.");
    }

    private IToolResult Remove()
    {
        hiddenNoteService.ClearNote();
        return ToolResult.Success("Note removed.");
    }
}
