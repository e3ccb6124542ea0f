using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren;

public static partial class CommonUtils
{
    /// <summary>
    /// The text without its line breaks (CR and LF are removed); null stays null.
    /// </summary>
    public static string StripLineBreaks(this string text) => text?.Replace("\r", string.Empty).Replace("\n", string.Empty);

    /// <summary>
    /// A byte count for people to read, in the largest unit (bytes, KB, MB, GB, TB; 1024 each) that
    /// keeps the number at 1 or more, with one decimal above bytes: 1536 gives "1.5 KB".
    /// </summary>
    public static string BytesToString(long bytes)
    {
        string[] units = { "bytes", "KB", "MB", "GB", "TB" };
        double value = bytes;
        int unit = 0;
        while (Math.Abs(value) >= 1024 && unit < units.Length - 1)
        {
            value /= 1024;
            unit++;
        }

        return unit == 0 ? $"{bytes} {units[0]}" : $"{value:0.#} {units[unit]}";
    }

    /// <summary>
    /// A name built from the base name that none of the existing names holds (compared ignoring case):
    /// the base name itself when it is free and numbering is not forced, else "base 1", "base 2", ...
    /// </summary>
    public static string GenerateUniqueNewItemName(IEnumerable<string> existingNames, string baseName, bool alwaysNumber)
    {
        var names = new HashSet<string>(existingNames ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
        if (!alwaysNumber && !names.Contains(baseName))
        {
            return baseName;
        }

        var number = 1;
        while (names.Contains($"{baseName} {number}"))
        {
            number++;
        }

        return $"{baseName} {number}";
    }
}
