using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Zaldaren.Player.Fonts;

/// <summary>
/// Base of a helper program's arguments: each public property of the derived class is read from
/// "-Name value" (or "/Name value"); a bool property given without a value is true.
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

            property.SetValue(this, Convert.ChangeType(args[++i], property.PropertyType, CultureInfo.InvariantCulture));
        }
    }
}
