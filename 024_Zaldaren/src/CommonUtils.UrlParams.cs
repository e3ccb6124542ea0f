using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Zaldaren;

public static partial class CommonUtils
{
    /// <summary>
    /// The object's public properties that hold a value, as query parameters: each under its
    /// [Description] name, or its own name where it has none.
    /// </summary>
    public static IDictionary<string, string> ToUrlParams(object parameters)
    {
        return parameters.GetType()
            .GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Select(property => (Name: property.GetCustomAttribute<DescriptionAttribute>()?.Description ?? property.Name, Value: property.GetValue(parameters)))
            .Where(parameter => parameter.Value != null)
            .ToDictionary(parameter => parameter.Name, parameter => parameter.Value.ToString());
    }
}
