/*
 * Carries the variable chosen in the combo box to event handlers; it may be null.
 */
using Zaldaren.Design.Triggers;
using System;

namespace ElbeLia.Ribbon.Widgets;

public sealed class ControlVariableSelectedEventArgs : EventArgs
{
    public IVariable? Variable { get; }

    public ControlVariableSelectedEventArgs(IVariable? variable)
    {
        Variable = variable;
    }
}
