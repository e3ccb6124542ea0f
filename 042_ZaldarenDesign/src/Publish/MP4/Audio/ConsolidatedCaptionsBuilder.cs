/*
 * Merges the captions of all timed audio blocks into one caption file for the published video.
 * Each block's caption file is parsed, and its cues are shifted by the block's captured start and
 * clipped to the block's end. Cues that become empty are dropped. The rest are sorted by start and
 * then end, and written beside the video. Build returns null when no cue remains.
 */
using System.Linq;
using System;
using System.IO;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptions.Formats;
using Zaldaren.ClosedCaptions.Parsers;
using Zaldaren.ClosedCaptions.Writers;
using Zaldaren.Configuration;
using Zaldaren.IO;
using System.Text;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.MP4.Audio;

public sealed class ConsolidatedCaptionsBuilder(IClosedCaptionsFormat closedCaptionsFormat, IStreamWriterFactory streamWriterFactory, IStreamReaderFactory streamReaderFactory, IProductInformationBase productInformation)
{
    public string? Build(ProjectPublishData projectPublishData, string videoFilePath)
    {
        // Caption paths in the blocks are relative to this temp root, which is derived from the
        // video path.
        var captions = ReadCaptionsToConsolidate(projectPublishData, MediaFileHelpers.GetTempVideoFileRootDirectory(videoFilePath));

        if (!captions.Any())
        {
            return null;
        }

        var consolidatedCaptions = captions.OrderBy(x => x.StartTime).ThenBy(x => x.EndTime);
        IClosedCaptionsFileWriter writer = closedCaptionsFormat.CreateFileWriter(streamWriterFactory, productInformation);
        // The file goes beside the video, with the extension replaced by the format's default.
        string captionFilePath = Path.ChangeExtension(videoFilePath, closedCaptionsFormat.DefaultFileExtension);
        writer.SaveToFile(consolidatedCaptions, captionFilePath);

        return captionFilePath;
    }

    private IList<ICaptionCue> ReadCaptionsToConsolidate(ProjectPublishData projectPublishData, string rootPath)
    {
        var captionsToConsolidate = new List<ICaptionCue>();

        IClosedCaptionsFormatParser timeCodesParser = closedCaptionsFormat.CreateTimeCodesParser();

        foreach (AudioBlock block in projectPublishData.AudioBlocks.Where(a => a.HasCaptions && a.CapturedStartTimeMs.HasValue))
        {
            string captionsFile = Path.Combine(rootPath, block.ClosedCaptionsFilePath!);
            // The encoding is detected per file, so blocks may use different encodings.
            Encoding encoding = CharsetDetector.DetectFileEncoding(captionsFile);

            ClosedCaptionsFileParser captionParser = new(streamReaderFactory, timeCodesParser, encoding);
            ClosedCaptionsFileParseResult parseResult = captionParser.ParseClosedCaptionsFile(captionsFile);

            // Example: a block at 10000 ms lasting 5000 ms gives an offset of 10 s and an end of
            // 15 s, so a cue at 4 to 7 s moves to 14 to 17 s and is clipped to 15 s.
            TimeSpan offset = TimeSpan.FromMilliseconds(block.CapturedStartTimeMs ?? 0);

            TimeSpan captureEndTime = TimeSpan.FromMilliseconds(offset.TotalMilliseconds + block.DurationMs);
            foreach (var caption in parseResult.ParsedCaptions.Select(x => x.Caption))
            {
                var startTime = caption.StartTime + offset;
                var endTime = caption.EndTime + offset;

                if (endTime > captureEndTime)
                {
                    endTime = captureEndTime;
                }

                // A cue at 6 to 8 s in that block becomes 16 to 15 s after clipping and is
                // dropped.
                if (startTime >= endTime || startTime > captureEndTime)
                {
                    continue;
                }

                // The parsed cue object itself is updated and kept.
                caption.UpdateTimestamps(startTime, endTime);

                captionsToConsolidate.Add(caption);
            }
        }

        return captionsToConsolidate;
    }
}
