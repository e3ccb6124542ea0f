/*
 * Arguments for the hidden note tool: an action and optional content. The tool treats Set and Edit
 * the same way, and reads Content only for those two actions.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Utilities.Args;

[Description("Action to perform on the hidden note.")]
internal enum HiddenNoteAction
{
    [Description("Add or replace the note content")]
    Set,
    [Description("Update the note with new content")]
    Edit,
    [Description("Remove the note")]
    Remove
}

internal sealed class HiddenNoteToolArgs
{
    [JsonRequired]
    [Description("The action to perform: 'set' to add or replace the note, 'edit' to update the note (same as set), 'remove' to clear the note.")]
    public HiddenNoteAction Action { get; set; }

    /// <summary>
    /// Optional in the JSON; the tool stores a missing value as an empty string rather than
    /// rejecting it.
    /// </summary>
    [Description("The note content. Required when action is 'set' or 'edit'. Ignored when action is 'remove'.")]
    public string? Content { get; set; }
}
