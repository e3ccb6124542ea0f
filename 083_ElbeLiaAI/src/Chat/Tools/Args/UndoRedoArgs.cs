/*
 * Chooses undo or redo; Redo is nullable, so an omitted flag binds as null rather than false.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal class UndoRedoArgs
{
    [Description("True if the requested action is a redo")]
    public bool? Redo { get; init; }
}
