using System;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The rank of a command among those that share its shortcut.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ZaldarenCommandPriorityAttribute : Attribute
{
    public ZaldarenCommandPriorityAttribute(int priority)
    {
        Priority = priority;
    }

    public int Priority { get; }
}
