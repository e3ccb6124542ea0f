using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Zaldaren.IO;

namespace Zaldaren.Doubles.IO;

/// <summary>
/// Creates zip files with System.IO.Compression. Entry names use forward slashes, so the archive
/// reads the same on every platform.
/// </summary>
public sealed class ZipFileWrapper : ICrossPlatformZipFileCreator
{
    public void CreateFromFiles(string rootDirectoryPath, IEnumerable<string> filePaths, string zipFilePath)
    {
        var root = Path.GetFullPath(rootDirectoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        using var archive = ZipFile.Open(zipFilePath, ZipArchiveMode.Create);
        foreach (var filePath in filePaths)
        {
            var fullPath = Path.GetFullPath(filePath);
            var entryName = fullPath.StartsWith(root, System.StringComparison.OrdinalIgnoreCase)
                ? fullPath.Substring(root.Length)
                : Path.GetFileName(fullPath);
            archive.CreateEntryFromFile(fullPath, entryName.Replace('\\', '/'));
        }
    }
}
