using System;

namespace Zaldaren.Design;

/// <summary>
/// Names members of a class that an undo check leaves out when it compares the saved and the
/// restored state (such as cached thumbnail data). It carries only the names.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class UndoIgnoreVerifyAttribute : Attribute
{
    public UndoIgnoreVerifyAttribute(params string[] memberNames)
    {
        MemberNames = memberNames;
    }

    public string[] MemberNames { get; }
}
