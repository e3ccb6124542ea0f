/*
 * Runs one import encode of a package with the Large preset and blocks the caller until it ends.
 * Import records the start time, then runs the work on a new thread that it joins. That thread
 * configures the package encoder, subscribes to its progress and completion events, starts the
 * asynchronous encode and waits on a manual-reset event. The completion handler, or any path where
 * encoding fails to start, raises ImportComplete and sets the event, which lets the thread, and so
 * Import, return. Progress events are raised again with an estimated time remaining.
 */
using System;
using System.Threading;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoding;

namespace Zaldaren.Video.Design;

public sealed class Importer
{
    #region Private Fields

    /// <summary>
    /// Set by Import before the thread starts, so elapsed time also includes applying the preset
    /// and loading the input.
    /// </summary>
    private DateTime startTime;

    #endregion Private Fields

    #region Public Properties

    private IEncodingPackage EncodingPackage { get; }

    private ExportVideoFormat VideoEncodingFormat { get; }

    #endregion Public Properties

    #region Events

    public event ImportCompleteEventHandler ImportComplete;

    private void OnImportComplete(ImportCompleteEventArgs e)
    {
        ImportComplete?.Invoke(this, e);
    }

    public event ImportInProgressEventHandler ImportInProgress;

    private void OnImportInProgress(ImportInProgressEventArgs e)
    {
        ImportInProgress?.Invoke(this, e);
    }

    #endregion Events

    #region Private Fields

    /// <summary>
    /// Starts unsignalled. EncodeBlock resets it on every run, so one importer can be run again
    /// after a finished run.
    /// </summary>
    private readonly ManualResetEvent encodingComplete = new(false);

    #endregion Private Fields

    #region Public Constructors

    public Importer(ExportVideoFormat videoEncodingFormat, IEncodingPackage package)
    {
        VideoEncodingFormat = videoEncodingFormat;
        EncodingPackage = package;
    }

    #endregion Public Constructors

    #region Public Methods

    /// <summary>
    /// Import returns only after the encoding thread's wait ends, that is, after one of the paths
    /// that set encodingComplete.
    /// </summary>
    public void Import()
    {
        startTime = DateTime.Now;
        var encodingThread = new Thread(EncodeBlock);
        encodingThread.Start();
        encodingThread.Join();
    }

    #endregion Public Methods

    #region Implementation

    private TimeSpan CalculateTimeRemaining(TimeSpan elapsedTime, float percentComplete)
    {
        // Linear extrapolation: at 25% after 10 s, 75 / (25 / 10000) = 30000 ms remain. At 0% no
        // estimate is possible, so zero is reported.
        if (percentComplete <= 0)
        {
            return TimeSpan.Zero;
        }
        var totalMillisecondsRemaining = (100 - percentComplete) / (percentComplete / elapsedTime.TotalMilliseconds);
        return new TimeSpan(0, 0, 0, 0, (int)Math.Round(totalMillisecondsRemaining));
    }

    private void EncodeBlock()
    {
        _ = encodingComplete.Reset();
        // If encoding fails to start, no completion event fires, so Encode sets the signal itself
        // and the wait below returns.
        Encode();
        _ = encodingComplete.WaitOne();
    }

    private void Encode()
    {
        try
        {
            // Always applies the Large preset, then takes the output format from this importer and
            // the output path from the package.
            EncodingSettings.CopyNewEncodingSettingToPackage(EncodingPackage, "Large");
            EncodingPackage.Encoder.VideoEncodingFormat = VideoEncodingFormat;
            EncodingPackage.Encoder.OutputFileLocation = EncodingPackage.OutputFileLocation;
            // Handlers are attached before the encode starts, so no event is missed. The
            // completion handler detaches them.
            EncodingPackage.Encoder.EncodingInProgress += encoder_EncodingInProgress;
            EncodingPackage.Encoder.EncodingComplete += encoder_EncodingComplete;
            if (!EncodingPackage.Encoder.EncodeASync(true, true))
            {
                OnImportComplete(new ImportCompleteEventArgs(EncodingPackage.InputFileLocation,
                    EncodingPackage.OutputFileLocation,
                    -1,
                    "Failed to start encoding",
                    EncodingExceptionReason.GeneralFailure));
                _ = encodingComplete.Set();
            }
        }
        catch (EncodingException ex)
        {
            // An EncodingException keeps its own reason, while an EncodingPackageException below
            // is reported as a general failure.
            OnImportComplete(new ImportCompleteEventArgs(EncodingPackage.InputFileLocation, EncodingPackage.OutputFileLocation,
                -1,
                "Failed to start encoding",
                ex.Reason));
            _ = encodingComplete.Set();
        }
        catch (EncodingPackageException)
        {
            OnImportComplete(new ImportCompleteEventArgs(EncodingPackage.InputFileLocation, EncodingPackage.OutputFileLocation,
                -1,
                "Failed to start encoding",
                EncodingExceptionReason.GeneralFailure));
            _ = encodingComplete.Set();
        }
    }

    private void encoder_EncodingComplete(object sender, EncodingCompleteEventArgs e)
    {
        try
        {
            // Only a zero result counts as success: the output is flushed and the reason is
            // cleared to None before reporting. Other results pass their reason through unchanged.
            if (e.EncodingResultValue == 0)
            {
                ((IEncoder)sender).EncodeFlush();
                e.ExceptionReason = EncodingExceptionReason.None;
            }

            // Encode subscribes again on every run, so detaching here stops a later run from
            // receiving each callback twice.
            EncodingPackage.Encoder.EncodingInProgress -= encoder_EncodingInProgress;
            EncodingPackage.Encoder.EncodingComplete -= encoder_EncodingComplete;
            OnImportComplete(new ImportCompleteEventArgs(EncodingPackage.InputFileLocation, EncodingPackage.OutputFileLocation,
                e.EncodingResultValue, e.EncodingResultMessage, e.ExceptionReason));
        }
        finally
        {
            // Set in finally, so the waiting thread, and with it Import, is released even if
            // flushing or a subscriber throws.
            _ = encodingComplete.Set();
        }
    }

    private void encoder_EncodingInProgress(object sender, EncodingInProgressEventArgs e)
    {
        // Wall-clock time since Import started. The estimate is recomputed on every progress
        // event.
        var elapsedTime = DateTime.Now - startTime;
        var timeRemaining = CalculateTimeRemaining(elapsedTime, e.PercentComplete);
        OnImportInProgress(new ImportInProgressEventArgs(e.InputFile, e.OutputFile, e.InputTime, e.OutputTime,
            e.PercentComplete, timeRemaining));
    }

    #endregion Implementation
}
