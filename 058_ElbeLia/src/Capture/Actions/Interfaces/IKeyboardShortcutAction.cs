/*
 * Recorded action exposing the keyboard shortcut it represents.
 */
using Zaldaren.Capture.InputEvents.Interfaces;

namespace ElbeLia.Capture.Actions.Interfaces;

public interface IKeyboardShortcutAction : IAction
{
    IShortcut Shortcut { get; }
}
