using System;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Raised when a control asks for its context menu (<see cref="ContextMenuRequestedEventHandler"/>).
/// </summary>
public class ContextMenuEventArgs : EventArgs
{
}
