/*
 * Builds unique, already-created temporary files in a fixed subfolder of the user's temp
 * directory. A random 11-character name is tried with CreateNew until one does not exist yet. The
 * whole attempt runs under one lock so the shared Random is never used concurrently.
 */
using System.Globalization;
using System.IO;
using System;

namespace Zaldaren.Capture.Adapter
{
    internal static class PathHelper
    {
        #region Public static methods

        /// <summary>
        /// The extension must include its dot: ".fbr" gives a name like "aB3xY9kQ2mZ.fbr".
        /// </summary>
        public static string GetTempFileName(string ext = ".tmp")
        {
            return GetTempFileName(GetTempDir(), ext);
        }

        #endregion

        #region Private static methods

        private static readonly object SyncLock = new object();
        private static readonly Random Random = new Random();

        private static readonly char[] KeyChars =
            "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".ToCharArray();

        private static string GetTempFileName(string tempDir, string ext)
        {
            string fileName;
            string result = null;

            // GetUniqueKey is called only inside this lock, which keeps the non-thread-safe Random
            // to one caller at a time.
            lock (SyncLock)
            {
                if (!Directory.Exists(tempDir))
                {
                    Directory.CreateDirectory(tempDir);
                }

                do
                {
                    try
                    {
                        fileName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", GetUniqueKey(), ext);
                        result = Path.Combine(tempDir, fileName);
                        // CreateNew creates the file and fails if it exists, so the returned path
                        // is reserved on disk as an empty file.
                        using (new FileStream(result, FileMode.CreateNew))
                        {
                            return result;
                        }
                    }
                    catch (IOException)
                    {
                        // An IOException with the file present means a name collision, and the
                        // loop tries a new key; any other IOException is rethrown.
                        if (!File.Exists(result))
                        {
                            throw;
                        }
                    }
                } while (true);
            }
        }

        private static string GetTempDir()
        {
            return Path.Combine(Path.GetTempPath(), "Zaldaren\\Storyline");
        }

        private static string GetUniqueKey()
        {
            char[] result = new char[11];
            for (int i = 0; i < 11; i++)
            {
                // Random.Next() is non-negative, so the index falls in 0–61, exactly the 62 key
                // characters.
                result[i] = KeyChars[Random.Next() % 62];
            }

            return new string(result);
        }

        #endregion
    }
}
