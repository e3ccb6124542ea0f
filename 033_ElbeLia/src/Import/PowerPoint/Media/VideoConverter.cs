/*
 * Converts a video file to H.264 MP4 through the encoding `Importer` and forwards its progress as
 * status messages. Callers construct the converter, call `Run`, and then read `Success`. If the
 * input file is missing, the constructor returns early and leaves `importer` null, so `Run` does
 * nothing and `Success` stays false.
 */
using System;
using System.IO;
using Zaldaren.Threading;
using ElbeLia.Properties;
using Zaldaren.Video.Design;

namespace ElbeLia.Import.PowerPoint.Media;

internal class VideoConverter
{
    private readonly Importer importer;

    private StatusMessageEventHandler ProgressChange { get; }
    private string InputPath { get; }
    private string OutputPath { get; }
    public bool Success { get; private set; }

    public VideoConverter(string inputPath, string outputPath, StatusMessageEventHandler progressChange)
    {
        if (!File.Exists(inputPath))
        {
            PowerPointImportLog.AssertFail("Source file not found");
            return;
        }

        this.InputPath = inputPath;
        this.OutputPath = outputPath;
        this.ProgressChange = progressChange;


        var defaultEncodingPackage = EncodingPackage.CreateDefaultEncodingPackage(inputPath);
        defaultEncodingPackage.OutputFileLocation = outputPath;
        importer = new Importer(Zaldaren.Video.Encoder.ExportVideoFormat.H264MP4, defaultEncodingPackage);
        importer.ImportInProgress += this.HandleImportInProgress;
        importer.ImportComplete += this.HandleImportComplete;
    }

    public void Run()
    {
        importer?.Import();
    }

    private void HandleImportInProgress(object sender, ImportInProgressEventArgs e)
    {
        // The message names the source format by its extension, upper-cased and without the dot,
        // so "clip.wmv" shows "WMV", followed by the percentage complete.
        var sourceFormat = Path.GetExtension(InputPath).TrimStart('.').ToUpper();
        var statusMessage = string.Format(Resources.VideoConverterConversion,
            sourceFormat,
            e.PercentComplete);
        ReportProgress(statusMessage);
    }

    private void HandleImportComplete(object sender, ImportCompleteEventArgs e)
    {
        // Success requires both that the encoder reports no exception and that the output file
        // actually exists.
        Success = e.ExceptionReason == Zaldaren.Video.Encoding.EncodingExceptionReason.None
                    && File.Exists(OutputPath);
        // An empty message is sent once conversion finishes.
        ReportProgress("");
    }

    private void ReportProgress(string statusMessage)
    {
        ProgressChange?.Invoke(this, new StatusMessageEventArgs(statusMessage));
    }
}
