using System.IO;
using System.Linq;

namespace Zaldaren.IO;

public static partial class FileHelper
{
    /// <summary>
    /// The name or path with every character that a file or folder name may not hold replaced by
    /// "_" in each of its names; a path's root and separators stay.
    /// </summary>
    public static string GetValidFileName(string path)
    {
        // An empty text or one with characters no path may hold has no root (Path.GetPathRoot
        // throws on it).
        string root = path.Length == 0 || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0 ? string.Empty : Path.GetPathRoot(path) ?? string.Empty;
        string[] names = path.Substring(root.Length).Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        return root + string.Join(Path.DirectorySeparatorChar.ToString(), names.Select(name => MakeLegalFileName(name)));
    }
}
