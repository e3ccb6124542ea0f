using System.IO;

namespace Zaldaren.IO.AlternateDataStream;

/// <summary>
/// Path and access helpers for alternate data streams.
/// </summary>
internal static class FileSystem
{
    private const char StreamSeparator = ':';

    /// <summary>
    /// "file.txt" and "Zone.Identifier" give "file.txt:Zone.Identifier"; an empty stream name gives
    /// the file path.
    /// </summary>
    public static string BuildStreamPath(string filePath, string streamName)
    {
        return string.IsNullOrEmpty(streamName) ? filePath : filePath + StreamSeparator + streamName;
    }

    public static EFileAccess ToEFileAccess(FileAccess access)
    {
        switch (access)
        {
            case FileAccess.Read:
                return EFileAccess.GenericRead;
            case FileAccess.Write:
                return EFileAccess.GenericWrite;
            case FileAccess.ReadWrite:
                return EFileAccess.GenericRead | EFileAccess.GenericWrite;
            default:
                return EFileAccess.None;
        }
    }
}
