using System;

namespace Zaldaren.Design.ErrorList.Issues;

/// <summary>
/// Says whether a class is copied member by member by the automatic cloner; false where the class
/// copies itself in its copy constructor.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
public sealed class AutoCloneableAttribute : Attribute
{
    public AutoCloneableAttribute(bool enabled = true)
    {
        Enabled = enabled;
    }

    public bool Enabled { get; }
}
