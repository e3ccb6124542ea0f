/*
 * Typing action exposing start and end text, a multiline flag, a first shortcut key and a shortcut
 * collection.
 */
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.InputEvents.Model;
using System.Windows.Forms;

namespace ElbeLia.Capture.Actions.Interfaces;

public interface IKeyboardTypingAction : IAction
{
    bool MultiLine { get; }

    string StartText { get; }

    string EndText { get; }

    Keys FirstShortcut { get; }

    IShortcuts Shortcuts { get; }
}
