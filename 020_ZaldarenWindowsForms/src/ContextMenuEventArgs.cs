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
}
