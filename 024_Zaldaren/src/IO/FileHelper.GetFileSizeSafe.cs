using System;
using System.IO;
using System.Linq;

namespace Zaldaren.IO;

public static partial class FileHelper
{
    /// <summary>
    /// The size in bytes of a file, or of all files under a folder; null where the path names
    /// neither or cannot be read.
    /// </summary>
    public static long? GetFileSizeSafe(string path)
    {
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            if (File.Exists(path))
            {
                return new FileInfo(path).Length;
            }

            if (Directory.Exists(path))
            {
                return new DirectoryInfo(path).EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
            }
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
        {
        }

        return null;
    }
}
