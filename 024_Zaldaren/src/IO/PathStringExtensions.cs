using System;

namespace Zaldaren.IO
{
    /// <summary>
    /// Checks of a path given as a string.
    /// </summary>
    public static class PathStringExtensions
    {
        /// <summary>
        /// A path with a file name and no characters a path may not hold (see PathHelper.IsValidFilePath).
        /// </summary>
        public static bool IsValidFilePath(this string path) => PathHelper.IsValidFilePath(path);

        /// <summary>
        /// A Windows device path: one that starts with \\.\ or \\?\ (a device or a path that skips
        /// the usual path checks).
        /// </summary>
        public static bool IsDosDevicePath(this string path) =>
            path != null && path.Length >= 4 && (path[0] == '\\' || path[0] == '/') && (path[1] == '\\' || path[1] == '/')
            && (path[2] == '.' || path[2] == '?') && (path[3] == '\\' || path[3] == '/');
    }
}
