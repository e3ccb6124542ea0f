using System;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Whether a command is listed where the commands are shown to the author.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ZaldarenVisibleAttribute : Attribute
{
    public ZaldarenVisibleAttribute(bool visible)
    {
        Visible = visible;
    }

    public bool Visible { get; }
}
