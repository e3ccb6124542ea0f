using System.IO;

namespace Zaldaren.IO;

public static partial class FileHelper
{
    /// <summary>
    /// The path itself when no file or folder stands there, else the first of "name (2).ext",
    /// "name (3).ext", ... that is free.
    /// </summary>
    public static string GetUniqueFileName(string path)
    {
        var directory = Path.GetDirectoryName(path) ?? string.Empty;
        var name = Path.GetFileNameWithoutExtension(path);
        var extension = Path.GetExtension(path);
        var candidate = path;
        for (var number = 2; File.Exists(candidate) || Directory.Exists(candidate); number++)
        {
            candidate = Path.Combine(directory, $"{name} ({number}){extension}");
        }

        return candidate;
    }
}
