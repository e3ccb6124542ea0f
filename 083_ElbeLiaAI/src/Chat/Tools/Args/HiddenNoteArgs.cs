/*
 * Drives a set, edit or remove action on a note. Action must appear in the JSON while Content is
 * optional, so Content can bind as null for any action.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class HiddenNoteArgs
{
    [JsonRequired]
    [Description("The action to perform: 'set' to add or replace the note, 'edit' to update the note (same as set), 'remove' to clear the note.")]
    public HiddenNoteAction Action { get; set; }

    [Description("The note content. Required when action is 'set' or 'edit'. Ignored when action is 'remove'.")]
    public string Content { get; set; }
}
