using System;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The name under which a command is listed, with its menu access key marked by '&amp;'.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ZaldarenDisplayNameAttribute : Attribute
{
    public ZaldarenDisplayNameAttribute(string displayName)
    {
        DisplayName = displayName;
    }

    public string DisplayName { get; }
}
