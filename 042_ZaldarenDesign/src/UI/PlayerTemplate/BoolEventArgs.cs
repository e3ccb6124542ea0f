/*
 * Event arguments that carry a bool, or mark themselves empty when built without one.
 */
using System;

namespace Zaldaren.Design.UI.PlayerTemplate;

internal sealed class BoolEventArgs : EventArgs
{
    public bool BoolValue { get; }
    public bool IsEmpty { get; }

    public BoolEventArgs() => IsEmpty = true;

    public BoolEventArgs(bool value) => BoolValue = value;
}
