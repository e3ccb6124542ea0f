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
