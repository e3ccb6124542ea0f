using System.Text.RegularExpressions;

namespace Zaldaren.IO;

/// <summary>Path checks of the dialogs that take either a web address or a local folder.</summary>
public static class PathHelperShared
{
    private static readonly Regex FilePathPattern = new(@"^[a-zA-Z]:|\\", RegexOptions.CultureInvariant);

    /// <summary>
    /// True for text written as a local or network path (a drive letter and colon, or a backslash)
    /// rather than a web address.
    /// </summary>
    public static bool IsValidFilePathPattern(string path) => path != null && FilePathPattern.IsMatch(path);
}
