using System;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The keys that a command is bound to; <see cref="Keys.None" /> marks a command that no keyboard
/// shortcut runs.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class KeyShortcutAttribute : Attribute
{
    public KeyShortcutAttribute(Keys keys)
    {
        Keys = keys;
    }

    public Keys Keys { get; }
}
