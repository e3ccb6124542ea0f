using System.ComponentModel;
using System.Reflection;

namespace ElbeLia.AI;

/// <summary>
/// The [Description] text of a type, property or field, as the tool list and the argument schemas
/// describe them to the model.
/// </summary>
internal static class MemberInfoExtensions
{
    /// <summary>
    /// The member's [Description] text, or null when it has none.
    /// </summary>
    public static string GetDescriptionAttribute(this MemberInfo member)
    {
        return member.GetCustomAttribute<DescriptionAttribute>()?.Description;
    }
}
