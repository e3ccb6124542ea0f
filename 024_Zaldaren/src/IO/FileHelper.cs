using System;
using System.IO;
using System.Threading;

namespace Zaldaren.IO;

/// <summary>
/// File operations that retry for a short while when another process holds the file, or that
/// report failure instead of throwing.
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
    /// Copies the file, trying again a few times while the source or target is in use.
    /// </summary>
    public static void CopyFileWithRetry(string sourcePath, string targetPath, bool overwrite)
    {
        for (int attempt = 1; ; attempt++)
        {
            try
            {
                File.Copy(sourcePath, targetPath, overwrite);
                return;
            }
            catch (IOException) when (attempt < RetryCount && File.Exists(sourcePath))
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

    /// <summary>
    /// The file name with every character that a file name may not hold replaced.
    /// </summary>
    public static string MakeLegalFileName(string fileName, string replacement = "_")
    {
        var builder = new System.Text.StringBuilder(fileName.Length);
        var invalid = Path.GetInvalidFileNameChars();
        foreach (char c in fileName)
        {
            if (Array.IndexOf(invalid, c) >= 0)
                builder.Append(replacement);
            else
                builder.Append(c);
        }
        return builder.ToString();
    }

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

    /// <summary>
    /// Clears the read-only flag of an existing file so it can be overwritten; a missing file is
    /// left alone.
    /// </summary>
    public static void MakeWriteable(string path)
    {
        var info = new FileInfo(path);
        if (info.Exists && info.IsReadOnly)
        {
            info.IsReadOnly = false;
        }
    }

    public static bool FileExists(string path) => File.Exists(path);

    /// <summary>
    /// Moves the file; false when it could not be moved (the target exists, the source is
    /// missing or locked).
    /// </summary>
    public static bool TryMove(string sourcePath, string targetPath)
    {
        try
        {
            File.Move(sourcePath, targetPath);
            return true;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is NotSupportedException || e is ArgumentException)
        {
            return false;
        }
    }

    /// <summary>
    /// Deletes the file. Success when it is gone (a missing file counts); a failed delete gives the
    /// exception, and no path gives failure without one.
    /// </summary>
    public static (bool Success, Exception Exception) TryDeleteWithErrorHandling(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return (false, null);
        }

        try
        {
            File.Delete(path);
            return (true, null);
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is NotSupportedException || e is ArgumentException)
        {
            return (false, e);
        }
    }

    /// <summary>
    /// The free bytes on the drive that holds the path; null when it can't be read.
    /// </summary>
    public static long? GetDiskFreeSpaceSafe(string path)
    {
        try
        {
            return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path))).AvailableFreeSpace;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
        {
            return null;
        }
    }
}
