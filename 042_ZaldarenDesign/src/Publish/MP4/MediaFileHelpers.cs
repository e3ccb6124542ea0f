/*
 * Builds the path of the timing file that sits beside a temporary video, using the same directory
 * and base name with "_media.xml" appended; for example, C:\t\clip.mp4 gives C:\t\clip_media.xml.
 */
using System.IO;

namespace Zaldaren.Design.Publish.MP4;

public static class MediaFileHelpers
{
    private static string MediaTimingsFileNameSuffix = "_media.xml";

    public static string GetMediaTimingsFilePath(string tempVideoFilePath)
    {
        return Path.Combine(
            GetTempVideoFileRootDirectory(tempVideoFilePath),
            GetTempVideoFileNameWithoutExtension(tempVideoFilePath) +
            MediaTimingsFileNameSuffix);
    }

    internal static string GetTempVideoFileRootDirectory(string tempVideoFilePath)
    {
        return Path.GetDirectoryName(tempVideoFilePath);
    }

    private static string GetTempVideoFileNameWithoutExtension(string tempVideoFilePath)
    {
        return Path.GetFileNameWithoutExtension(tempVideoFilePath);
    }
}
