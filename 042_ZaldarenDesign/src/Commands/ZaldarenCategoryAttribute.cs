using System;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The group under which a command is listed.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ZaldarenCategoryAttribute : Attribute
{
    public ZaldarenCategoryAttribute(Categories category)
    {
        Category = category;
    }

    public Categories Category { get; }
}
