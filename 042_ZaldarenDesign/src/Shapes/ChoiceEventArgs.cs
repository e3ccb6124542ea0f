/*
 * Event data that carries the IChoice an event refers to, set once in the constructor.
 */
using System;

namespace Zaldaren.Design.Shapes;

public sealed class ChoiceEventArgs : EventArgs
{
    public ChoiceEventArgs(IChoice choice)
    {
        Choice = choice;
    }

    public IChoice Choice { get; }
}
