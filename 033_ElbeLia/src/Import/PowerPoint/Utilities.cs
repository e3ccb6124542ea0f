/*
 * Builds a random file name from the first 12 hex digits of a new GUID plus an optional extension.
 */
using System;

namespace ElbeLia.Import.PowerPoint;

public static class Utilities
{
    public static string RandomFileName(string? extension = null)
    {
        // For example, "png" becomes ".png"; null adds nothing.
        if (extension is not null && !extension.StartsWith(".", StringComparison.Ordinal))
        {
            extension = "." + extension;
        }

        return Guid.NewGuid().ToString("N").Substring(0, 12) + extension;
    }
}
