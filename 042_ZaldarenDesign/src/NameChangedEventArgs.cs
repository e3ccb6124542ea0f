using System;

namespace Zaldaren.Design;

/// <summary>
/// A shape's or slide's name before and after a rename.
/// </summary>
public sealed class NameChangedEventArgs : EventArgs
{
    public NameChangedEventArgs(string oldName, string newName)
    {
        OldName = oldName;
        NewName = newName;
    }

    public string OldName { get; }

    public string NewName { get; }
}
