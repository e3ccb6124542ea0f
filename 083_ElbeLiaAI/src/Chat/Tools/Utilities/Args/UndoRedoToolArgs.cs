/*
 * Arguments for undo or redo; a null or false Redo means undo.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Utilities.Args;

internal class UndoRedoToolArgs
{
    [Description("True if the requested action is a redo")]
    public bool? Redo { get; init; }
}
