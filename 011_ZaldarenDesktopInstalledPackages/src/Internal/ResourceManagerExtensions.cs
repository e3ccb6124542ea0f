/*
 * Reads every entry of the resource set for the current UI culture, falling back to parent
 * cultures, and parses each entry's value as a Guid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal static class ResourceManagerExtensions
{
    public static IEnumerable<Guid> ParseUpgradeCodes(this ResourceManager resourceManager)
    {
        foreach (System.Collections.DictionaryEntry kvp in resourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true))
        {
            // This runs lazily, only when the sequence is enumerated, and a value that is not a
            // Guid throws FormatException at that point.
            yield return Guid.Parse(kvp.Value.ToString() !);
        }
    }
}
