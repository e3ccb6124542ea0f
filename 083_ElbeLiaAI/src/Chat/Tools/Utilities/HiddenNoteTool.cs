/*
 * Lets the model keep a private note across turns through the hidden note service. Set and Edit
 * both overwrite the note with the given content, and Remove clears it. Each branch returns a
 * message telling the model what happened.
 */
using System.ComponentModel;
using ElbeLia.AI.Chat.Tools.Utilities.Args;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Utilities;

[Description("Manages a hidden note that persists between tool calls. Use this to record your current thinking, progress, or plans. The note is visible only to you in subsequent turns, not to the user. Use 'set' or 'edit' to add/update the note, 'remove' to clear it.")]
internal sealed class HiddenNoteTool(IHiddenNoteService hiddenNoteService) : SyncToolBase<HiddenNoteToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, HiddenNoteToolArgs args, IUndoGroup undoGroup)
    {
        switch (args.Action)
        {
            case HiddenNoteAction.Set:
            case HiddenNoteAction.Edit:
                // Null content is stored as an empty string, so Set or Edit without content blanks
                // the note rather than failing.
                hiddenNoteService.SetNote(args.Content ?? string.Empty);
                return ToolResult.Success("Note saved. It will be available to you in the next turn.");
            case HiddenNoteAction.Remove:
                hiddenNoteService.ClearNote();
                return ToolResult.Success("Note removed.");
            // Reached only by a value outside the three declared actions, such as an integer cast
            // to the enum.
            default:
                return ToolResult.Failure($"Unknown action: {args.Action}");
        }
    }
}
