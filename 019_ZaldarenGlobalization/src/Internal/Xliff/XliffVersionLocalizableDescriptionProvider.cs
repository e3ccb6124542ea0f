/*
 * Maps each XliffVersion to its version string, "1.2" or "2.0"; any other value throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Zaldaren.Globalization.Internal.Xliff;

internal static class XliffVersionLocalizableDescriptionProvider
{
    public const string Version_1_2 = "1.2";

    public const string Version_2_0 = "2.0";

    /// <summary>
    /// The exporter uses this to describe the chosen version in its export metadata.
    /// </summary>
    public static string GetDescription(this XliffVersion xliffVersion)
    {
        return xliffVersion switch
        {
            XliffVersion.V1_2 => Version_1_2,
            XliffVersion.V2_0 => Version_2_0,
            _ => throw new ArgumentOutOfRangeException(nameof(xliffVersion), xliffVersion, null)
        };
    }
}
