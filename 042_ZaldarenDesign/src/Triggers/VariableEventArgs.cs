/*
 * Carries the single variable an event refers to, for its handlers.
 */
using System;

namespace Zaldaren.Design.Triggers;

public sealed class VariableEventArgs : EventArgs
{
    public IVariable Variable { get; }
    public VariableEventArgs(IVariable variable)
    {
        Variable = variable;
    }
}
