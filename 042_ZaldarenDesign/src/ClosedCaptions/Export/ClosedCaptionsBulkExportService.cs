/*
 * Exports the captions of a list of targets either as one file per target packed into a zip, or as
 * one combined WebVTT file. Export picks the path from the request's output structure. Each
 * target's captions are read from the temp snapshot file that target captured earlier. A target
 * that fails is logged, reported silently and added to the failures while the rest continue. The
 * snapshot files of all targets are deleted when Export returns or throws, and the combined file
 * shifts each target's cues so the targets follow one another on a single timeline.
 */
using System.IO;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptions.Parsers;
using Zaldaren.ClosedCaptions.Writers;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Model;
using Serilog;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.ClosedCaptions.Export;

public sealed class ClosedCaptionsBulkExportService : IClosedCaptionsBulkExportService
{
    /// <summary>
    /// Key under which the requested destination path is stored in the exception's Data when zip
    /// creation fails.
    /// </summary>
    private const string ZipCreationFailedDataName = "DestinationPath";

    private readonly IClosedCaptionsExportFileNameProvider fileNameProvider;

    private readonly IErrorReporter errorReporter;

    private readonly IProductInformationBase productInformation;

    private readonly IStreamWriterFactory streamWriterFactory;

    private readonly ILogger logger;

    public ClosedCaptionsBulkExportService(
       IClosedCaptionsExportFileNameProvider fileNameProvider,
       IErrorReporter errorReporter,
       IProductInformationBase productInformation,
       IStreamWriterFactory streamWriterFactory,
       ILogger logger)
    {
        this.fileNameProvider = fileNameProvider;
        this.errorReporter = errorReporter;
        this.productInformation = productInformation;
        this.streamWriterFactory = streamWriterFactory;
        // The logger is tagged with this class as its source context.
        this.logger = logger.ForContext<ClosedCaptionsBulkExportService>();
    }

    /// <summary>
    /// The null check on targets sits outside the try, so it throws before any snapshot deletion.
    /// The returned path is the requested one for a combined file, or the path the zip helper
    /// settled on.
    /// </summary>
    public ClosedCaptionsBulkExportResult Export(ClosedCaptionsBulkExportRequest request, IReadOnlyList<ClosedCaptionsExportTarget> targets)
    {
        ArgumentNullException.ThrowIfNull(targets);

        try
        {
            // SRT has no combined form, so that combination is rejected before anything is
            // written; the finally still deletes the snapshots.
            if (request is not null &&
                request.Format == ClosedCaptionsBulkExportFormat.Srt &&
                request.OutputStructure == ClosedCaptionsBulkExportOutputStructure.CombinedFile)
            {
                throw new InvalidOperationException("Combined SRT closed captions export is not supported.");
            }

            var destinationPath = request.DestinationPath;
            var failures = new List<ClosedCaptionsBulkExportFailure>();
            // Only the zip path can change the destination, through its out parameter; the
            // combined path writes exactly to the requested path.
            var exportedCount = request.OutputStructure == ClosedCaptionsBulkExportOutputStructure.IndividualFilesZip
                ? this.ExportIndividualFiles(request, targets, failures, out destinationPath)
                : this.ExportCombinedFile(request, targets, failures);

            return new ClosedCaptionsBulkExportResult(destinationPath, targets, exportedCount, failures);
        }
        finally
        {
            // Snapshot temp files are removed here after success, failure or an exception, so a
            // second export of the same target list would find its files gone.
            DeleteTargetSnapshots(targets);
        }
    }

    /// <summary>
    /// Writes each target that has cues to its own file in a fresh temp folder, then zips those
    /// files to the destination. Targets with no cues are skipped without counting as failures.
    /// Returns the number of files zipped, or 0 with no zip made when none were written.
    /// destinationPath starts as the requested path and becomes the zip's final path only on
    /// success.
    /// </summary>
    private int ExportIndividualFiles(ClosedCaptionsBulkExportRequest request, IReadOnlyList<ClosedCaptionsExportTarget> targets, ICollection<ClosedCaptionsBulkExportFailure> failures, out string destinationPath)
    {
        destinationPath = request.DestinationPath;
        // Creates the destination's parent folder before any work, so the folder exists even if no
        // zip is written.
        EnsureDestinationDirectoryExists(request.DestinationPath);

        var tempFolder = CreateTempFolder();
        try
        {
            // Shared across all targets so the name provider can add numbered suffixes. Comparing
            // without regard to case keeps names that differ only by case from clashing in the
            // temp folder.
            var usedFileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var filesToZip = new List<string>();

            foreach (var target in targets)
            {
                try
                {
                    // A parse error lands in the catch below together with write errors, and the
                    // loop moves on to the next target.
                    var cues = ParseCues(target).ToList();
                    if (cues.Count == 0)
                    {
                        continue;
                    }

                    var fileName = this.fileNameProvider.GetFileName(target, request.Format, usedFileNames);
                    var individualFilePath = Path.Combine(tempFolder, fileName);
                    this.WriteCues(cues, individualFilePath, request.Format);
                    filesToZip.Add(individualFilePath);
                }
                catch (Exception exception)
                {
                    this.ReportTargetFailure(target, exception);
                    failures.Add(new ClosedCaptionsBulkExportFailure(target, exception));
                }
            }

            if (filesToZip.Count == 0)
            {
                return 0;
            }

            var outputPath = request.DestinationPath;
            // The zip helper takes the output path by ref and may change it; the final value is
            // reported back through destinationPath.
            if (!Zip.ZipFiles(filesToZip.ToArray(), ref outputPath, tempFolder))
            {
                // Failing to build the zip is not tied to one target, so it throws out of Export
                // after the temp folder and the snapshots are cleaned up.
                throw new InvalidOperationException("Could not create the closed captions export zip file.")
                {
                    Data =
                    {
                        [ZipCreationFailedDataName] = request.DestinationPath
                    }
                };
            }

            destinationPath = outputPath;
            return filesToZip.Count;
        }
        finally
        {
            // Removes the temp folder and the caption files written into it, whether zipping
            // succeeded or threw.
            TryDeleteDirectory(tempFolder);
        }
    }

    /// <summary>
    /// Parses every target and keeps each one with at least one cue as a group, in target order,
    /// then writes all groups into one WebVTT file at the requested path. Returns the number of
    /// groups written, or 0 without creating the file when none have cues.
    /// </summary>
    private int ExportCombinedFile(ClosedCaptionsBulkExportRequest request, IReadOnlyList<ClosedCaptionsExportTarget> targets, ICollection<ClosedCaptionsBulkExportFailure> failures)
    {
        // This method checks the format itself, even though Export already rejects combined SRT.
        if (request.Format != ClosedCaptionsBulkExportFormat.WebVtt)
        {
            throw new InvalidOperationException("Only WebVTT combined closed captions export is supported.");
        }

        EnsureDestinationDirectoryExists(request.DestinationPath);

        var groups = new List<ClosedCaptionsExportGroup>();
        foreach (var target in targets)
        {
            try
            {
                var cues = ParseCues(target).ToList();
                if (cues.Count > 0)
                {
                    groups.Add(new ClosedCaptionsExportGroup(target, cues));
                }
            }
            catch (Exception exception)
            {
                this.ReportTargetFailure(target, exception);
                failures.Add(new ClosedCaptionsBulkExportFailure(target, exception));
            }
        }

        if (groups.Count == 0)
        {
            return 0;
        }

        this.WriteCombinedWebVttFile(groups, request.DestinationPath);
        return groups.Count;
    }

    /// <summary>
    /// Attaches the target's identifying fields to the exception's Data, logs a warning, and hands
    /// the exception to the error reporter. The send is not awaited here, so the export loop
    /// continues right away.
    /// </summary>
    private void ReportTargetFailure(ClosedCaptionsExportTarget target, Exception exception)
    {
        exception.Data["CaptionsAssetGuid"] = target.CaptionsAssetGuid;
        exception.Data["MediaName"] = target.MediaName;
        exception.Data["SlideName"] = target.SlideName;
        exception.Data["Language"] = target.Language?.Name;

        this.logger.Warning(exception, "Closed captions bulk export failed for {MediaName} on {SlideName}", target.MediaName, target.SlideName);
        this.errorReporter.SendSilentlyAsync(exception).Forget();
    }

    /// <summary>
    /// Cleanup errors are only logged at debug level, so a folder that cannot be deleted does not
    /// replace the export's own result or exception.
    /// </summary>
    private void TryDeleteDirectory(string path)
    {
        try
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, recursive: true);
            }
        }
        catch (Exception exception)
        {
            this.logger.Debug(exception, "Could not delete closed captions bulk export temp folder {TempFolder}", path);
        }
    }

    private void WriteCues(IEnumerable<ICaptionCue> cues, string outputPath, ClosedCaptionsBulkExportFormat format)
    {
        // A new writer is created for each file.
        this.CreateWriter(format).SaveToFile(cues, outputPath);
    }

    /// <summary>
    /// Writes one header, then for each group a NOTE block naming the target, followed by its cues
    /// shifted by the running offset. Example: if the first group's cues end at 00:00:12 and the
    /// second group's first cue starts at 00:00:03, that cue is written at 00:00:15.
    /// </summary>
    private void WriteCombinedWebVttFile(IEnumerable<ClosedCaptionsExportGroup> groups, string outputPath)
    {
        var writer = this.CreateWriter(ClosedCaptionsBulkExportFormat.WebVtt);
        // The stream writer is disposed when the method returns, after the last group.
        using var output = this.streamWriterFactory.CreateStreamWriter(outputPath);
        WriteWebVttHeader(writer, output);

        var offset = TimeSpan.Zero;
        foreach (var group in groups)
        {
            output.WriteLine();
            output.WriteLine("NOTE");
            output.WriteLine(CreateGroupHeader(group.Target));
            output.WriteLine();

            var shiftedCues = OffsetCues(group.Cues, offset).ToList();
            // Passing writeHeader as false keeps the WebVTT header from repeating before each
            // group.
            writer.SaveToStream(shiftedCues, output, writeHeader: false);
            // The next group's cues are counted from the latest end time in this group.
            offset = GetNextTimelineOffset(shiftedCues, offset);
        }
    }

    /// <summary>
    /// Builds a writer for the format; only the WebVTT writer receives the product information.
    /// </summary>
    private IFlatClosedCaptionsFileWriter CreateWriter(ClosedCaptionsBulkExportFormat format)
    {
        return format switch
        {
            ClosedCaptionsBulkExportFormat.WebVtt => new WebVttClosedCaptionsFileWriter(this.streamWriterFactory, this.productInformation),
            ClosedCaptionsBulkExportFormat.Srt => new SrtClosedCaptionsFileWriter(this.streamWriterFactory),
            _ => throw new ArgumentOutOfRangeException(nameof(format))
        };
    }

    /// <summary>
    /// Saves an empty cue list with writeHeader set to true, so the combined file gets a single
    /// header at the top.
    /// </summary>
    private static void WriteWebVttHeader(IFlatClosedCaptionsFileWriter writer, IStreamWriter output)
    {
        writer.SaveToStream(Array.Empty<ICaptionCue>(), output, writeHeader: true);
    }

    /// <summary>
    /// Rethrows an exception recorded while the snapshot was captured, and throws when there is no
    /// snapshot path, so both show up as per-target failures in the callers' catch blocks.
    /// Otherwise it reads the snapshot and builds cues from each caption's start and end times. The
    /// cue text is the language-specific text when the target has a language. ToList reads the file
    /// at once, inside the caller's try.
    /// </summary>
    private static IEnumerable<ICaptionCue> ParseCues(ClosedCaptionsExportTarget target)
    {
        if (target.CaptionsSnapshotException is not null)
        {
            throw target.CaptionsSnapshotException;
        }

        if (string.IsNullOrWhiteSpace(target.CaptionsFilePath))
        {
            throw new InvalidOperationException("Closed captions export target has not captured its captions data.");
        }

        return ClosedCaptionsFileParseResult.CreateFromFilePath(target.CaptionsFilePath).ParsedCaptions
            .Select(parsedCaption => parsedCaption.Caption)
            .Select(caption => new CaptionCue(
                caption.StartTime,
                caption.EndTime,
                target.Language == null ? caption.Text : caption.GetTextForLanguage(target.Language)))
            .ToList();
    }

    private static IEnumerable<ICaptionCue> OffsetCues(IEnumerable<ICaptionCue> cues, TimeSpan offset)
    {
        return cues.Select(cue => new CaptionCue(cue.StartTime + offset, cue.EndTime + offset, cue.Text));
    }

    /// <summary>
    /// With no cues the offset stays as it was. Otherwise it becomes the largest end time, which
    /// need not be the last cue's end time.
    /// </summary>
    private static TimeSpan GetNextTimelineOffset(IReadOnlyCollection<ICaptionCue> shiftedCues, TimeSpan currentOffset)
    {
        return shiftedCues.Count == 0
            ? currentOffset
            : shiftedCues.Max(cue => cue.EndTime);
    }

    /// <summary>
    /// Joins the scene, slide, media name and media type display name with " - ", skipping blank
    /// parts. Any "--&gt;" is broken up because WebVTT does not allow that string inside a NOTE
    /// block.
    /// </summary>
    private static string CreateGroupHeader(ClosedCaptionsExportTarget target)
    {
        var parts = new[]
        {
            target.SceneName,
            target.SlideName,
            target.MediaName,
            target.MediaType.GetDisplayName()
        };

        return string.Join(" - ", parts.Where(value => !string.IsNullOrWhiteSpace(value))).Replace("-->", "-- >");
    }

    /// <summary>
    /// Gets a temp file name, deletes that file, and creates a folder at the same path with the
    /// extension removed; for example, a temp file ...\abc.tmp becomes the folder ...\abc.
    /// </summary>
    private static string CreateTempFolder()
    {
        var tempPath = PathHelper.GetTempFileName();
        FileHelper.TryDelete(tempPath);

        var temporaryDirectory = Path.ChangeExtension(tempPath, null);
        Directory.CreateDirectory(temporaryDirectory);

        return temporaryDirectory;
    }

    /// <summary>
    /// A bare file name has no directory part, so nothing is created here and the path resolves
    /// against the current directory.
    /// </summary>
    private static void EnsureDestinationDirectoryExists(string destinationPath)
    {
        var folderPath = Path.GetDirectoryName(destinationPath);
        if (!string.IsNullOrWhiteSpace(folderPath))
        {
            _ = Directory.CreateDirectory(folderPath);
        }
    }

    /// <summary>
    /// Deletes each target's snapshot file, including the files of targets whose cues were never
    /// read.
    /// </summary>
    private static void DeleteTargetSnapshots(IEnumerable<ClosedCaptionsExportTarget> targets)
    {
        foreach (var target in targets)
        {
            FileHelper.TryDelete(target.CaptionsFilePath);
        }
    }

    /// <summary>
    /// Holds one target with its parsed cues; each group is written as one NOTE-headed section of
    /// the combined file.
    /// </summary>
    private sealed class ClosedCaptionsExportGroup
    {
        public ClosedCaptionsExportTarget Target { get; }

        public IReadOnlyList<ICaptionCue> Cues { get; }

        public ClosedCaptionsExportGroup(ClosedCaptionsExportTarget target, IReadOnlyList<ICaptionCue> cues)
        {
            this.Target = target;
            this.Cues = cues;
        }
    }
}
