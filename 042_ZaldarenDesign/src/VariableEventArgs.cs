/*
 * Carries the variable that an event concerns to its handlers.
 */
using System;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design
{
    public sealed class VariableEventArgs : EventArgs
    {
        public IVariable Variable { get; }

        public VariableEventArgs(IVariable variable)
        {
            Variable = variable;
        }
    }
}
