/*
 * Deletes a file on a best-effort basis, ignoring every exception the attempt raises.
 */
using System.IO;

namespace Zaldaren.IO;

public static class FileUtils
{
    public static void TryDelete(FileInfo file)
    {
        try
        {
            // A null file fails here too and is silently ignored.
            file.Delete();
        }
        catch
        {
            // Suppress exception
        }
    }
}
