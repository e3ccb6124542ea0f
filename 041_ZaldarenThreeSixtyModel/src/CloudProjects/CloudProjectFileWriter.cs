#nullable enable
using System;
using System.IO;
using System.Threading;
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.Model.CloudProjects
{

    /// <summary>
    /// Writes a file to disk without ever leaving a truncated copy behind.
    /// </summary>
    public static class CloudProjectFileWriter
    {
        // Another thread can have the destination open for a moment. Four extra attempts over ~200ms ride that out
        // without making a genuine failure feel slow.
        private const int MaxMoveAttempts = 5;
        /// <summary>
        /// Backoff grows linearly with the attempt: waits of 20, 40, 60 and 80ms between the five
        /// tries, 200ms in all before the last failure is rethrown.
        /// </summary>
        private static readonly TimeSpan MoveRetryBackoffStep = TimeSpan.FromMilliseconds(20);

        public static void WriteAllTextAtomically(string path, string text) => WriteAllTextAtomically(path, text, File.WriteAllText, (source, destination) => File.Move(source, destination, overwrite: true));

        /// <summary>
        /// Seams for the write and the replace let the staging and retry logic run without real
        /// file contention. The destination folder is created first so a fresh account's store
        /// needs no setup.
        /// </summary>
        internal static void WriteAllTextAtomically(string path, string text, Action<string, string> writeTempFile, Action<string, string> replaceFile)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path) ?? string.Empty);

            // GUID in the name so two threads writing at once can't collide on the staging path. Sibling of the
            // destination so the move stays on one filesystem, which is what makes it atomic.
            var tempPath = path + ".tmp-" + Guid.NewGuid().ToString("N");
            try
            {
                writeTempFile(tempPath, text);
                MoveWithRetry(tempPath, path, replaceFile);
            }
            finally
            {
                // Runs whether the move succeeded or not; after a successful move the staging file
                // is already gone, so this only clears one left by a failed write or move.
                FileHelper.TryDelete(tempPath);
            }
        }

        private static void MoveWithRetry(string sourcePath, string destinationPath, Action<string, string> replaceFile)
        {
            // Only IOException is retried, and only while attempts remain; the fifth failure, or
            // any other exception type, propagates to the caller unchanged.
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    replaceFile(sourcePath, destinationPath);
                    return;
                }
                catch (IOException) when (attempt < MaxMoveAttempts)
                {
                    Thread.Sleep(TimeSpan.FromTicks(MoveRetryBackoffStep.Ticks * attempt));
                }
            }
        }
    }
}
