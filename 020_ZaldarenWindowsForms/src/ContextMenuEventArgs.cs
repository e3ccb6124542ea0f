using System;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Raised when a control asks for its context menu (<see cref="ContextMenuRequestedEventHandler"/>).
/// </summary>
public class ContextMenuEventArgs : EventArgs
{
    public ContextMenuEventArgs(int x, int y)
    {
        X = x;
        Y = y;
    }

    /// <summary>Where the menu was asked for, in client coordinates.</summary>
    public int X { get; }

    public int Y { get; }

    /// <summary>Set by the image that showed its menu, so no other menu is shown.</summary>
    public bool Handled { get; set; }
}
