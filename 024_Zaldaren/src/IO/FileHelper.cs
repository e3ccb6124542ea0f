using System;
using System.IO;
using System.Threading;

namespace Zaldaren.IO;

/// <summary>
/// File operations that retry for a short while when another process holds the file.
/// </summary>
public static partial class FileHelper
{
    private const int RetryCount = 5;
    private const int RetryDelayMilliseconds = 100;

    public static FileStream OpenStreamWithRetry(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, FileOptions options)
    {
        for (int attempt = 1; ; attempt++)
        {
            try
            {
                return new FileStream(path, mode, access, share, bufferSize, options);
            }
            catch (IOException) when (attempt < RetryCount)
            {
                Thread.Sleep(RetryDelayMilliseconds);
            }
        }
    }

    /// <summary>
    /// Empties the stream and puts it back at the start.
    /// </summary>
    public static void ResetStreamWithRetry(FileStream stream)
    {
        for (int attempt = 1; ; attempt++)
        {
            try
            {
                stream.Position = 0;
                stream.SetLength(0);
                return;
            }
            catch (IOException) when (attempt < RetryCount)
            {
                Thread.Sleep(RetryDelayMilliseconds);
            }
        }
    }
}
