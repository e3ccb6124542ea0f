using System;

namespace ElbeLia.AI.Chat.UI.ViewModel;

/// <summary>
/// Asks the chat panel to focus its prompt box, with the caret at the end of the text when CursorToEnd is set.
/// </summary>
internal sealed class TextBoxFocusRequestedArgs(bool cursorToEnd) : EventArgs
{
    public bool CursorToEnd { get; } = cursorToEnd;
}
