using System;
using System.Reflection;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Reads the text that an enum member is sent as, from its <see cref="ApiStringAttribute" />; a
    /// member without one is sent under its own name.
    /// </summary>
    public static class ApiStringEnumExtensions
    {
        public static string GetApiString(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            ApiStringAttribute attribute = field?.GetCustomAttribute<ApiStringAttribute>(false);
            return attribute?.ApiString ?? value.ToString();
        }
    }
}
