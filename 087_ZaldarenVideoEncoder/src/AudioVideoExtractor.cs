/*
 * Pulls the audio track out of a media file by running ffmpeg with video dropped and streams
 * copied into a temporary file that keeps the source's lower-cased extension, then reads that file
 * into a byte array and deletes it. The ffmpeg process is run and disposed before the file is
 * opened. Standard output lines are logged as information and error lines as errors. A missing or
 * unreadable temp file yields an empty array rather than an exception.
 */
using System;
using System.Globalization;
using System.IO;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Video.Encoder;

public static class AudioVideoExtractor
{
    /// <summary>
    /// Extract the audio from the uploaded video
    /// </summary>
    public static byte[] GetFileDataWithoutVideo(string fileName)
    {
        //Generate a temporary file path from the filename
        var tempAudioPath = PathHelper.GetTempFileName(string.IsNullOrEmpty(fileName) ? string.Empty : Path.GetExtension(fileName).ToLowerInvariant());


        using (FFMpegProcess preProcessor = new FFMpegProcess())
        {
            Loggers.Video.LogInformation("== EXTRACTING AUDIO - Starting FFMpeg to extract audio from video {VideoFilePath} ==", fileName!);

            //perform the raw preprocess
            var args =
                string.Format(
                    CultureInfo.InvariantCulture,
                    "-i \"{0}\" -vn -c copy \"{1}\"",
                    fileName,
                    tempAudioPath);

            // -vn drops the video and -c copy keeps the remaining streams without re-encoding, so
            // ffmpeg picks the output container from the temp file's extension.
            preProcessor.Run(args,
                (_, args) =>
                {
                    // A null line is skipped rather than logged.
                    if (args.Data is not null)
                    {
                        Loggers.Video.LogInformation("Audio extraction FFmpeg output for {VideoFilePath}: {FFmpegOutput}", fileName!, args.Data);
                    }
                },
                (_, args) =>
                {
                    if (args.Data is not null)
                    {
                        Loggers.Video.LogError("Audio extraction FFmpeg error output for {VideoFilePath}: {FFmpegOutput}", fileName!, args.Data);
                    }
                });
        }

        // The finally block removes the temp file on every path, including the returns inside the
        // try.
        try
        {
            if (File.Exists(tempAudioPath))
            {
                using (var fs = File.Open(tempAudioPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    //convert to byte[] for case data
                    try
                    {
                        // Any failure while copying the stream gives an empty array instead of an
                        // exception.
                        return fs.ToArray();
                    }
                    catch
                    {
                        return [];
                    }
                }
            }

            return [];
        }
        finally
        {
            // Only IOException is swallowed here; any other failure from the delete propagates to
            // the caller.
            try
            {
                File.Delete(tempAudioPath);
            }
            catch (IOException)
            {
                // The temp file could not be removed; the extracted data is still returned.
            }
        }
    }
}
