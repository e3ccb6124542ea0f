using System;
using System.IO;

namespace Zaldaren.IO;

public static partial class FileHelper
{
    /// <summary>
    /// The file's length in bytes; null when the path names no file or the file cannot be read.
    /// </summary>
    public static long? GetFileSizeSafe(string path)
    {
        try
        {
            var file = new FileInfo(path);
            return file.Exists ? file.Length : null;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
        {
            return null;
        }
    }
}
