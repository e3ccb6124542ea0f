using System;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The place of a command in the list of commands.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ZaldarenOrderAttribute : Attribute
{
    public ZaldarenOrderAttribute(CommandOrder order)
    {
        Order = order;
    }

    public CommandOrder Order { get; }
}
