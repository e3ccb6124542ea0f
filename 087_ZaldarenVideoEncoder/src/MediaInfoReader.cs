using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Schema;
using Zaldaren.Video.Encoder.FFMpeg;
using Zaldaren.Video.Encoder.FFProbe.Internal;
using Zaldaren.Video.Encoder.FFProbe.Xml;
using Zaldaren.Video.Encoder.MediaInfo;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// Reads a media file's streams and format through ffprobe's XML output, checked against the
/// embedded ffprobe schema. A file ffprobe cannot read (it reports an error) or output that does
/// not fit the schema gives an empty container whose Success is false.
/// </summary>
public static class MediaInfoReader
{
    // Loading the schema is costly, so it is loaded once.
    private static readonly Lazy<XmlSchemaSet> Schemas = new Lazy<XmlSchemaSet>(FFprobeSchemaLoader.Load);

    public static MediaContainer ReadMediaInfo(string fileName) => ReadMediaInfo(new FileInfo(fileName));

    public static MediaContainer ReadMediaInfo(FileInfo file)
    {
        var xml = RunProbe(file.FullName);
        var probe = string.IsNullOrEmpty(xml) ? null : FFprobeTypeDeserializer.Deserialize(xml, Schemas.Value);
        return new MediaContainer(probe) { Success = probe != null && probe.error == null };
    }

    private static string RunProbe(string fileName)
    {
        // The XML writer's fully qualified, schema-strict form (x=1:q=1) is what the schema
        // describes; it refuses private fields, hence -noprivate.
        var arguments = string.Format(
            "-v {0} -noprivate -print_format {1}=x=1:q=1 -show_error -show_format -show_streams \"{2}\"",
            LogLevel.Quiet.ToString().ToLowerInvariant(),
            PrintFormat.Xml.ToString().ToLowerInvariant(),
            fileName);

        using var process = new Process
        {
            StartInfo =
            {
                FileName = FfmpegPaths.ProbePathDefault,
                Arguments = arguments,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
                CreateNoWindow = true
            }
        };

        if (!FFMpegProcess.TryStartProcess(process))
        {
            return null;
        }

        var xml = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return xml;
    }
}
