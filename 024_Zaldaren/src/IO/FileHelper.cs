using System;
using System.IO;

namespace Zaldaren.IO
{
    /// <summary>
    /// File operations that report failure instead of throwing.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Deletes the file; true when it is gone afterwards (a missing file counts as deleted),
        /// false when it could not be deleted.
        /// </summary>
        public static bool TryDelete(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return true;
            }

            try
            {
                File.Delete(path);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is NotSupportedException || e is ArgumentException)
            {
                return !File.Exists(path);
            }
        }
    }
}
