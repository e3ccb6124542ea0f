/*
 * Names eight editor keyboard commands, from Cut to SelectAll, numbered from zero.
 */
namespace Zaldaren.Audio.Design;

public enum AudioEditorKeyboardEvent
{
    Cut,
    Copy,
    Paste,
    Delete,
    Record,
    Undo,
    Redo,
    SelectAll
}
