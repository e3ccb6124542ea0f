using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Zaldaren;

/// <summary>
/// Base of a helper program's arguments: each public property of the derived class is read from
/// "-Name value" (or "/Name value"); a bool property given without a value is true. The program
/// that starts the helper writes them with ToCommandLineArguments.
/// </summary>
public abstract class CommandLineArguments
{
    protected CommandLineArguments()
    {
    }

    protected CommandLineArguments(IEnumerable<string> commandLineArgs)
    {
        var args = new List<string>(commandLineArgs ?? Array.Empty<string>());
        for (int i = 0; i < args.Count; i++)
        {
            string arg = args[i];
            if (arg.Length < 2 || (arg[0] != '-' && arg[0] != '/'))
                continue;

            var property = GetType().GetProperty(arg.TrimStart('-', '/'),
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null)
                continue;

            bool hasValue = i + 1 < args.Count && !(args[i + 1].StartsWith("-", StringComparison.Ordinal) && property.PropertyType == typeof(bool));
            if (property.PropertyType == typeof(bool) && (!hasValue || !bool.TryParse(args[i + 1], out _)))
            {
                property.SetValue(this, true);
                continue;
            }

            if (!hasValue)
                continue;

            property.SetValue(this, Convert.ChangeType(args[++i], Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// "-Name value" for each public property that has a value, each value quoted for the
    /// command line.
    /// </summary>
    public string ToCommandLineArguments()
    {
        return string.Join(" ", GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Select(property => (property.Name, Value: property.GetValue(this)))
            .Where(argument => argument.Value != null)
            .Select(argument => $"-{argument.Name} \"{Convert.ToString(argument.Value, CultureInfo.InvariantCulture).Replace("\"", "\\\"")}\""));
    }
}
