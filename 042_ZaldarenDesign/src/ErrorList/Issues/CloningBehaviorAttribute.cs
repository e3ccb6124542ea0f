using System;

namespace Zaldaren.Design.ErrorList.Issues;

/// <summary>
/// Sets how the automatic cloner copies the field it marks.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class CloningBehaviorAttribute : Attribute
{
    public CloningBehaviorAttribute(CloningBehavior behavior)
    {
        Behavior = behavior;
    }

    public CloningBehavior Behavior { get; }
}
