using System;
using System.IO;

namespace Zaldaren.IO
{
    /// <summary>
    /// Directory operations that report failure instead of throwing.
    /// </summary>
    public static class DirectoryUtils
    {
        private static readonly string[] IndexFileNames = { "index.html", "index.htm", "default.html", "default.htm" };

        /// <summary>
        /// The name of the start page in the folder: the preferred name when that file stands there,
        /// else the first of index.html, index.htm, default.html, default.htm found; null when none is.
        /// </summary>
        public static string GetIndexFileNameFromDirectory(string directory, string preferredFileName)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return null;
            }

            if (!string.IsNullOrEmpty(preferredFileName) && File.Exists(Path.Combine(directory, preferredFileName)))
            {
                return preferredFileName;
            }

            foreach (var name in IndexFileNames)
            {
                if (File.Exists(Path.Combine(directory, name)))
                {
                    return name;
                }
            }

            return null;
        }

        /// <summary>Creates the directory and its parents; false when that fails.</summary>
        public static bool TryCreateDirectory(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return false;
            }
        }

        /// <summary>Deletes the directory with its contents; true when it is gone afterwards.</summary>
        public static bool TryDeleteDirectory(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }

                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return !Directory.Exists(path);
            }
        }

        /// <summary>Deletes what the directory holds and keeps the directory; false when something stays.</summary>
        public static bool TryEmptyDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                return true;
            }

            var emptied = true;
            foreach (var file in Directory.GetFiles(path))
            {
                emptied &= FileHelper.TryDelete(file);
            }

            foreach (var directory in Directory.GetDirectories(path))
            {
                emptied &= TryDeleteDirectory(directory);
            }

            return emptied;
        }

        /// <summary>Copies the directory's files and subdirectories into the destination, overwriting files there.</summary>
        public static void Copy(string sourcePath, string destinationPath)
        {
            Directory.CreateDirectory(destinationPath);
            foreach (var file in Directory.GetFiles(sourcePath))
            {
                File.Copy(file, Path.Combine(destinationPath, Path.GetFileName(file)), true);
            }

            foreach (var directory in Directory.GetDirectories(sourcePath))
            {
                Copy(directory, Path.Combine(destinationPath, Path.GetFileName(directory)));
            }
        }
    }
}
