using System;
using System.IO;

namespace Zaldaren.ScreenRecorder.Model
{
    /// <summary>
    /// Identifies the app's own recording session folders under the system temp
    /// directory.
    /// </summary>
    public static class RecordingSessionFolders
    {
        /// <summary>The root folder name the app's session folders live under in the temp directory.</summary>
        public const string TempRootFolderName = "Zaldaren Screen Recorder";

        /// <summary>The name prefix every session folder carries.</summary>
        public const string Prefix = "recording_";

        public static string TempRootPath => Path.Combine(Path.GetTempPath(), TempRootFolderName);

        /// <summary>
        /// True if <paramref name="path"/> is a session folder directly under the
        /// app's temp root. Anything else — a user-chosen save location, an
        /// export folder, the temp root itself — returns false.
        /// </summary>
        public static bool IsSessionFolder(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return false;

            string normalized;
            try
            {
                // Trailing separators are trimmed so that "...\recording_1\" is treated like
                // "...\recording_1". Otherwise GetDirectoryName would return the folder itself
                // rather than its parent.
                normalized = TrimSeparators(Path.GetFullPath(path));
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException)
            {
                return false;
            }

            var parent = Path.GetDirectoryName(normalized);
            // The temp root is normalised the same way, so a trailing separator from GetTempPath
            // cannot make the parent comparison fail.
            var tempRoot = TrimSeparators(Path.GetFullPath(TempRootPath));

            // Comparison ignores case because Windows paths are case-insensitive. The prefix check
            // alone would also accept a folder named exactly "recording_", and the parent check
            // rejects nested folders and the temp root itself.
            return string.Equals(parent, tempRoot, StringComparison.OrdinalIgnoreCase)
                && Path.GetFileName(normalized).StartsWith(Prefix, StringComparison.OrdinalIgnoreCase);
        }

        private static string TrimSeparators(string path) =>
            path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
    }
}
