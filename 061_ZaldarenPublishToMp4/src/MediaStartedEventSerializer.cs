/*
 * Writes the media timings XML beside the output file, giving the video duration and each media
 * item's start time in milliseconds. Start frames are scaled by videoDurationMs / finalFrameCount,
 * so the frame count passed must be the one the duration covers.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;
using System.Xml;
using Zaldaren.Design.Publish.MP4;

#nullable enable

namespace Zaldaren.PublishToMp4;

internal static class MediaStartedEventSerializer
{
    internal static void Serialize(
        string outputPath,
        IReadOnlyDictionary<string, long> mediaStartedFrames,
        long finalFrameCount,
        double videoDurationMs)
    {
        var mediaTimingsPath = MediaFileHelpers.GetMediaTimingsFilePath(outputPath);
        if (File.Exists(mediaTimingsPath))
        {
            File.Delete(mediaTimingsPath);
        }

        // Example: 10000 ms over 300 frames gives a ratio of about 33.33, so a start at frame 90
        // becomes 3000.
        var ratio = videoDurationMs / finalFrameCount;
        using var stream = new FileStream(mediaTimingsPath, FileMode.Create);
        using var writer = new XmlTextWriter(stream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false))
        {
            Formatting = Formatting.None
        };

        // Produces a media_info root holding a duration element and an items element with one item
        // per entry, each with key and value attributes. The text is UTF-8 without a byte order
        // mark.
        writer.WriteStartDocument();
        writer.WriteStartElement("media_info");
        writer.WriteStartElement("duration");
        writer.WriteValue(videoDurationMs);
        writer.WriteEndElement();
        writer.WriteStartElement("items");

        foreach (var mediaStarted in mediaStartedFrames)
        {
            var convertedTimestamp = (int)Math.Round(mediaStarted.Value * ratio);
            writer.WriteStartElement("item");
            writer.WriteAttributeString("key", mediaStarted.Key);
            writer.WriteAttributeString("value", convertedTimestamp.ToString("D"));
            writer.WriteEndElement();
        }

        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Flush();
    }
}
