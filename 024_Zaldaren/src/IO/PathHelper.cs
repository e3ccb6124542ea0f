using System;
using System.IO;

namespace Zaldaren.IO
{
    /// <summary>
    /// The program's temporary folder (Zaldaren under the user's temp folder) and unique names in
    /// it.
    /// </summary>
    public static class PathHelper
    {
        private const string TempFolderName = "Zaldaren";

        /// <summary>The temporary folder's path, created when missing.</summary>
        public static string GetTempPath() => GetTempFolder().FullName;

        public static DirectoryInfo GetTempFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), TempFolderName));

        /// <summary>A new unique name in the temporary folder; no file is created.</summary>
        public static string GetTempFileName() => GetTempFileName(".tmp");

        /// <summary>A new unique name with the extension (".zip") in the temporary folder.</summary>
        public static string GetTempFileName(string extension) => GetTempFileName(GetTempPath(), extension);

        public static string GetTempFileName(string directoryPath, string extension) =>
            Path.Combine(directoryPath, Guid.NewGuid().ToString("N") + extension);

        /// <summary>
        /// A path with a file name, no characters a path may not hold, that can be made absolute;
        /// whether the file exists is not checked.
        /// </summary>
        public static bool IsValidFilePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath) || filePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return false;
            }

            try
            {
                return !string.IsNullOrEmpty(Path.GetFileName(Path.GetFullPath(filePath.Trim())));
            }
            catch (Exception ex) when (ex is ArgumentException or NotSupportedException or PathTooLongException or System.Security.SecurityException)
            {
                return false;
            }
        }
        /// <summary>True for a non-blank path that holds none of the characters paths may not hold.</summary>
        public static bool IsLegalName(string path) =>
            !string.IsNullOrWhiteSpace(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0;

        /// <summary>The temporary folder's path, created when missing.</summary>
        public static string GetOrCreateTempPath() => GetTempPath();

        /// <summary>
        /// The path of <paramref name="path" /> relative to the folder <paramref name="relativeTo" />.
        /// </summary>
        public static string GetRelativePath(string relativeTo, string path) => Path.GetRelativePath(relativeTo, path);

        /// <summary>
        /// Whether two paths name the same file: their full paths compared without regard to case,
        /// as Windows file names are.
        /// </summary>
        public static bool PathsEqual(string path1, string path2)
        {
            if (path1 == null || path2 == null)
            {
                return path1 == path2;
            }

            return string.Equals(Path.GetFullPath(path1), Path.GetFullPath(path2), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Throws PathTooLongException when the path has maxLength characters or more.</summary>
        public static void ThrowIfPathIsTooLong(string path, int maxLength = 260)
        {
            if (path != null && path.Length >= maxLength)
            {
                throw new PathTooLongException($"The path is {path.Length} characters long; it must be shorter than {maxLength}: {path}");
            }
        }
    }
}
