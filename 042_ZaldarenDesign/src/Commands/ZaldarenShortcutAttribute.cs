using System;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The keyboard shortcut of a command as text, such as "Ctrl+Shift+S".
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ZaldarenShortcutAttribute : Attribute
{
    public ZaldarenShortcutAttribute(string shortcut)
    {
        Shortcut = shortcut;
    }

    public string Shortcut { get; }
}
