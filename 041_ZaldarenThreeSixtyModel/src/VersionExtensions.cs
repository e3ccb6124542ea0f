/*
 * Formats a Version for display, giving "uninstalled" when the Version is null.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    public static class VersionExtensions
    {
        public static string ToInstallationString(this Version source) =>
            source == null ? "uninstalled" : source.ToString();
    }
}
