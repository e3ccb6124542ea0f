using System;
using System.Globalization;
using System.IO;

namespace Zaldaren.IO;

/// <summary>
/// Temporary file names under the user's temp folder.
/// </summary>
public static partial class PathHelper
{
    private static readonly object SyncLock = new object();
    private static readonly Random Random = new Random();

    /// <summary>
    /// Creates a new empty file with a unique name and the given extension, and returns its path.
    /// </summary>
    public static string GetTempFileName(string ext = ".tmp")
    {
        string tempDir = Path.GetTempPath();
        lock (SyncLock)
        {
            while (true)
            {
                string result = Path.Combine(tempDir, string.Format(CultureInfo.InvariantCulture, "{0:x8}{1}", Random.Next(), ext));
                try
                {
                    // CreateNew fails when the name is taken, and the loop tries another.
                    using (new FileStream(result, FileMode.CreateNew))
                    {
                        return result;
                    }
                }
                catch (IOException) when (File.Exists(result))
                {
                }
            }
        }
    }
}
