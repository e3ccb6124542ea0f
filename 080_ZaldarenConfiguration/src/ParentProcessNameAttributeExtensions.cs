using System;
using System.Reflection;

namespace Zaldaren.Configuration;

/// <summary>
/// Reads the <see cref="ParentProcessNameAttribute"/> of an enum member, such as a product, for the
/// messages that name a running application; a member without one is named by itself.
/// </summary>
public static class ParentProcessNameAttributeExtensions
{
    public static string GetParentProcessNameAttribute(this Enum value)
    {
        var name = value.ToString();
        var field = value.GetType().GetField(name);
        return field?.GetCustomAttribute<ParentProcessNameAttribute>()?.Name ?? name;
    }
}
