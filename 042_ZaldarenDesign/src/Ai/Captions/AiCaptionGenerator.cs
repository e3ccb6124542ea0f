/*
 * Runs one AI transcription of a media asset against a remote service. It posts a job, uploads the
 * asset's audio, polls until the job finishes, then downloads word timings and, unless only
 * transcription was requested, a WebVTT caption file that becomes a captions asset attached to the
 * media. TranscribeAsync is the entry point. The upload, wait and download steps each route their
 * own exceptions through HandleException and return false, which stops the chain with status,
 * error and FailureReason already set. A per-run CancellationTokenSource lets Cancel interrupt any
 * awaited step, and asset changes are made only after switching to the main thread through the
 * JoinableTaskFactory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design.WordTimings;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Video.Encoder;
using Microsoft.VisualStudio.Threading;
using Keyboard = System.Windows.Input.Keyboard;
using Key = System.Windows.Input.Key;

namespace Zaldaren.Design.Ai.Captions;

/// <summary>
/// Each instance handles one asset, and its status is reported through StatusChanged at the start
/// and end of every run.
/// </summary>
internal class AiCaptionGenerator : NotifyPropertyChangedSource, IDisposable
{
    /// <summary>
    /// The first poll comes 10 seconds after the upload; later polls come every 2 seconds.
    /// </summary>
    private const int InitialDelayMs = 10000;
    private const int PollingDelayMs = 2000;

    public event EventHandler<TranscriptionStatusData> StatusChanged;

    public IMediaAsset Asset { get; }

    public AiCaptionFailureReason? FailureReason { get; private set; }

    /// <summary>
    /// Reassigned by every poll, so the download steps read the URLs from the latest job state.
    /// </summary>
    private AiConnectTranscriptionJob job;
    private AiCaptionGenerationStatus status;
    private readonly IAiConnect aiConnect;
    private readonly AiCaptionGenerationSource source;
    private readonly JoinableTaskFactory joinableTaskFactory;
    /// <summary>
    /// Exists only while TranscribeAsync runs; it is null before and after, which makes Cancel a
    /// no-op then.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;
    /// <summary>
    /// Holds the type name of the last handled non-cancellation exception and is sent with
    /// analytics; it is null until such an exception is handled.
    /// </summary>
    private string error;

    public AiCaptionGenerator(IAiConnect aiConnect, IMediaAsset asset, AiCaptionGenerationSource source, JoinableTaskFactory joinableTaskFactory)
    {
        Asset = asset;
        this.source = source;
        this.aiConnect = aiConnect;
        this.joinableTaskFactory = joinableTaskFactory;
    }

    /// <summary>
    /// Status becomes Success only when upload, polling and every requested download all return
    /// true; otherwise HandleException has already set Error or Cancelled.
    /// </summary>
    public async Task TranscribeAsync(CaptionGenerationOptions options)
    {
        var stopwatch = new Stopwatch();
        stopwatch.Start();

        status = AiCaptionGenerationStatus.Generating;
        StatusChanged?.Invoke(this, new TranscriptionStatusData(status, options));

        cancellationTokenSource = new CancellationTokenSource();

        try
        {
            // Simulate a transcription result for testing.
            if (Features.FakeClosedCaptionsAction.IsAvailable())
            {
                // RunFakeClosedCaptionTranscription reads WPF keyboard state, so the check runs on
                // the main thread.
                await joinableTaskFactory.SwitchToMainThreadAsync();

                // Returning here still runs the finally block but skips analytics and the final
                // StatusChanged; the simulated success has already raised its own event.
                if (RunFakeClosedCaptionTranscription(options))
                    return;
            }
            // Minimum length check.
            if (AiCaptionsHelper.IsTranscriptionAudioShorterThanMinimum(Asset))
            {
                await joinableTaskFactory.SwitchToMainThreadAsync(cancellationTokenSource.Token);

                // Cancel may have been called while switching threads, so the token is checked
                // again before the asset is touched.
                cancellationTokenSource.Token.ThrowIfCancellationRequested();

                // Clear word timings.
                if (Asset is IMutableMediaAsset mediaAsset)
                    mediaAsset.WordTimings = [];

                // Caught below and mapped to Error with FailureReason AudioTooShort; the cleared
                // word timings keep stale results from remaining on the asset.
                throw new AiCaptionsException(AiCaptionFailureReason.AudioTooShort);
            }

            // TranscribeOnly requests no subtitle formats; otherwise only VTT is requested, which
            // DownloadAndSetVttAsync relies on when it reads the first subtitle URL.
            job = await aiConnect.PostTranscriptionAsync(
                subtitleFormats: options.TranscriptionProcessingOptions.TranscribeOnly ? [] : [AiConnectTranscriptionSubtitleFormat.Vtt],
                outputStartIndex: 1,
                cancellationTokenSource.Token
            ).ConfigureAwait(false);

            // A new job must be waiting for its file. Any other status becomes a generic
            // exception, which HandleException reports.
            if (job.Status == "awaiting_file")
            {
                // The steps are nested because each one returns false after handling its own
                // failure, so a later step never runs after an earlier one fails.
                if (await UploadFileAsync().ConfigureAwait(false))
                {
                    if (await WaitForJobAsync().ConfigureAwait(false))
                        if (await DownloadAndSaveAsync(options.TranscriptionProcessingOptions.TranscribeOnly).ConfigureAwait(false))
                            status = AiCaptionGenerationStatus.Success;
                }
            }
            else
            {
                throw new Exception($"Something went wrong while starting the transcription job.\r\nExpected a status of {"awaiting_file"} but got {job.Status}.");
            }
        }
        catch (Exception exception)
        {
            HandleException(exception);
        }
        finally
        {
            // Nulled after disposal so that a Cancel or Dispose call after the run does not touch
            // a disposed source.
            cancellationTokenSource?.Dispose();
            cancellationTokenSource = null;
        }

        stopwatch.Stop();
        // The measured time covers the whole run, including upload, the initial delay and polling,
        // whatever the outcome.
        TrackAnalytics(stopwatch.Elapsed.TotalSeconds);

        // A cancelled run deletes its remote job in fire-and-forget fashion with
        // CancellationToken.None, because the run's own source has been disposed; the catch covers
        // only exceptions thrown synchronously when starting the call.
        if (status is AiCaptionGenerationStatus.Cancelled)
        {
            try
            {
                if (job is not null)
                    aiConnect.DeleteTranscriptionAsync(job.Id, CancellationToken.None).Forget();
            }
            catch (Exception exception)
            {
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
            }
        }

        // The final event is raised on the main thread so subscribers can update UI state
        // directly.
        await joinableTaskFactory.SwitchToMainThreadAsync();

        StatusChanged?.Invoke(this, new TranscriptionStatusData(status, options));
    }

    /// <summary>
    /// Video consumers are always updated. Audio consumers are skipped in multi-language projects.
    /// In both cases only consumers whose captionable media is this exact asset receive the
    /// captions.
    /// </summary>
    internal static void SetClosedCaptionsOnConsumers(IMediaAsset mediaAsset, IAsset closedCaptionsAsset, bool isMultiLanguageProject)
    {
        foreach (IAssetConsumer consumer in mediaAsset.Consumers)
        {
            if (!isMultiLanguageProject && consumer is IClosedCaptionedAudio closedCaptionedAudio)
            {
                if (mediaAsset == closedCaptionedAudio.CaptionableMediaAsset?.Asset)
                    closedCaptionedAudio.ClosedCaptionsAsset = closedCaptionsAsset;
            }

            if (consumer is IClosedCaptionedVideo closedCaptionedVideo)
            {
                if (mediaAsset == closedCaptionedVideo.CaptionableMediaAsset?.Asset)
                    closedCaptionedVideo.ClosedCaptionsAsset = closedCaptionsAsset;
            }
        }
    }

    /// <summary>
    /// Media used by an AI avatar shape names its captions after the display name; other media use
    /// the display file name.
    /// </summary>
    internal static string GetCaptionBaseName(IMediaAsset mediaAsset)
    {
        return mediaAsset.Consumers.OfType<Shapes.AiAvatars.IAiAvatarShape>().Any()
            ? mediaAsset.DisplayName
            : mediaAsset.DisplayFileName;
    }

    /// <summary>
    /// Holding LeftShift together with a digit key from 1 to 8 chooses a simulated outcome. With no
    /// shift key or no matching digit it returns false and the real transcription continues.
    /// </summary>
    private bool RunFakeClosedCaptionTranscription(CaptionGenerationOptions options)
    {
        if (!Keyboard.IsKeyDown(Key.LeftShift))
            return false;

        if (Keyboard.IsKeyDown(Key.D1))
        {
            status = AiCaptionGenerationStatus.Success;
            StatusChanged?.Invoke(this, new TranscriptionStatusData(status, options));
            return true;
        }

        if (Keyboard.IsKeyDown(Key.D2))
        {
            // The generator cancels its own source so the resulting OperationCanceledException
            // carries a cancelled token, which HandleException maps to Cancelled rather than
            // Error.
            cancellationTokenSource.Cancel();
            cancellationTokenSource.Token.ThrowIfCancellationRequested(); // throw OperationCanceledException
            throw new OperationCanceledException();
        }

        if (Keyboard.IsKeyDown(Key.D3))
        {
            throw new Exception("Fake unknown error");
        }

        if (Keyboard.IsKeyDown(Key.D4))
        {
            throw new AiCaptionsException(AiCaptionFailureReason.EmptyCaptions);
        }

        if (Keyboard.IsKeyDown(Key.D5))
        {
            throw new AiCaptionsException(AiCaptionFailureReason.UnsupportedMediaFormat);
        }
        
        if (Keyboard.IsKeyDown(Key.D6))
        {
            throw new AiCaptionsException(AiCaptionFailureReason.InvalidSampleRate);
        }
           
        if (Keyboard.IsKeyDown(Key.D7))
        {
            throw new AiCaptionsException(AiCaptionFailureReason.FileSizeTooLarge);
        }

        if (Keyboard.IsKeyDown(Key.D8))
        {
            throw new AiCaptionsException(AiCaptionFailureReason.TooManyAudioChannels);
        }

        return false;
    }

    /// <summary>
    /// The asset bytes are sent as one PUT to the upload URL supplied by the newly created job.
    /// </summary>
    private async Task<bool> UploadFileAsync()
    {
        try
        {
            byte[] fileData = GetVideolessBuffer(Asset);

            // InvalidDataException marks the run as Error without sending it to the error
            // reporter.
            if (fileData.Length == 0)
                throw new InvalidDataException("File data is empty.");

            var content = new ByteArrayContent(fileData);
            using var response = await HttpClient.PutAsync(job.Actions.Upload.Url, content, cancellationTokenSource.Token).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
                return true;
            throw new Exception($"Upload failed with {response.StatusCode}: {response.ReasonPhrase}");
        }
        catch (Exception exception)
        {
            HandleException(exception);
        }

        return false;
    }

    /// <summary>
    /// Audio assets and non-video assets send their whole buffer. For video assets the code tries
    /// to extract audio-only data and falls back to the full buffer when extraction yields null or
    /// an empty array.
    /// </summary>
    private static byte[] GetVideolessBuffer(IMediaAsset asset)
    {
        return asset is IAudioAsset or not IVideoAsset
            ? asset.GetBuffer()
            : AudioVideoExtractor.GetFileDataWithoutVideo(asset.WorkingFilename) is { Length: > 0 } audioVideoData 
                ? audioVideoData
                : asset.GetBuffer();
    }

    /// <summary>
    /// Polling continues for as long as the status is "processing"; only another status or
    /// cancellation ends it. Example: a job that completes 15 seconds after upload is polled at
    /// about 10, 12, 14 and 16 seconds and returns true on the last poll.
    /// </summary>
    private async Task<bool> WaitForJobAsync()
    {
        try
        {
            await Task.Delay(InitialDelayMs, cancellationTokenSource.Token).ConfigureAwait(false);

            while (true)
            {
                job = await aiConnect.GetTranscriptionAsync(job.Id, cancellationTokenSource.Token).ConfigureAwait(false);

                switch (job.Status)
                {
                    case "completed":
                        return true;
                    case "processing":
                        await Task.Delay(PollingDelayMs, cancellationTokenSource.Token).ConfigureAwait(false);
                        continue;
                    case "failed":
                        // Recognised failure codes become AiCaptionsException, which sets
                        // FailureReason and is not reported. An Unknown code falls back to a
                        // generic exception carrying the service's message, which is reported.
                        var reason = AiCaptionsHelper.GetFailureReasonFromCode(job.FailureCode);

                        if (reason != AiCaptionFailureReason.Unknown)
                            throw new AiCaptionsException(reason);

                        throw new Exception(job.FailureReason);
                    default:
                        throw new Exception("Unexpected transcription job status: " + job.Status);
                }
            }
        }
        catch (Exception exception)
        {
            HandleException(exception);
        }

        return false;
    }

    /// <summary>
    /// Word timings are downloaded before the VTT file, so a VTT failure can leave new word timings
    /// on the asset while the run still ends in Error.
    /// </summary>
    private async Task<bool> DownloadAndSaveAsync(bool transcriptionOnly)
    {
        try
        {
            await DownloadAndSetWordTimingsAsync().ConfigureAwait(false);

            if (!transcriptionOnly)
                await DownloadAndSetVttAsync().ConfigureAwait(false);

            return true;
        }
        catch (Exception exception)
        {
            HandleException(exception);
        }

        return false;
    }

    private async Task DownloadAndSetWordTimingsAsync()
    {
        using HttpResponseMessage downloadResponse = await HttpClient.GetAsync(new Uri(job.TranscriptionUrl), cancellationTokenSource.Token).ConfigureAwait(false);

        if (!downloadResponse.IsSuccessStatusCode)
            throw new Exception($"Download failed with {downloadResponse.StatusCode}: {downloadResponse.ReasonPhrase}");

        var jsonString = await downloadResponse.Content.ReadAsStringAsync(cancellationTokenSource.Token).ConfigureAwait(false);

        var response = JsonSerializer.Deserialize<TranscriptionResponse>(jsonString);

        // The response counts as empty unless at least one alternative has confidence above 0.5.
        // If every alternative scores 0.4, the timings are cleared and EmptyCaptions is raised; a
        // single word at 0.51 is enough to accept the whole response.
        if (!response.Results.Items.Any(i => i.Alternatives.Any(a => a.Confidence > .5)))
        {
            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationTokenSource.Token);

            cancellationTokenSource.Token.ThrowIfCancellationRequested();

            // Clear word timings.
            if (Asset is IMutableMediaAsset mediaAsset)
                mediaAsset.WordTimings = [];

            throw new AiCaptionsException(AiCaptionFailureReason.EmptyCaptions);
        }
        else if (Asset is IMutableMediaAsset mediaAsset)
        {
            // Extraction runs off the main thread; only the assignment to the asset waits for the
            // switch.
            WordTiming[] wordTimings = WordTimingExtractor.Extract(response);
            
            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationTokenSource.Token);

            cancellationTokenSource.Token.ThrowIfCancellationRequested();

            mediaAsset.WordTimings = wordTimings;
        }
    }

    private async Task DownloadAndSetVttAsync()
    {
        // Only the first URL is used; exactly one format, VTT, was requested when the job was
        // posted.
        IList<string> subtitleUrls = job.SubtitleUrls;

        using HttpResponseMessage downloadResponse = await HttpClient.GetAsync(new Uri(subtitleUrls.First()), cancellationTokenSource.Token).ConfigureAwait(false);

        if (!downloadResponse.IsSuccessStatusCode)
            throw new Exception($"Download failed with {downloadResponse.StatusCode}: {downloadResponse.ReasonPhrase}");

        byte[] data = await downloadResponse.Content.ReadAsByteArrayAsync(cancellationTokenSource.Token).ConfigureAwait(false);

        // The downloaded bytes are decoded as UTF-8 before being written to the temporary .vtt
        // file that backs the new asset.
        var text = Encoding.UTF8.GetString(data);

        // Write the .vtt temp file before switching to the main thread.
        var vttFileName = PathHelper.GetTempFileName(".vtt");
        await File.WriteAllTextAsync(vttFileName, text).ConfigureAwait(false);

        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationTokenSource.Token);

        cancellationTokenSource.Token.ThrowIfCancellationRequested();

        // Asset creation and naming depend on the currently open project.
        var closedCaptionsService = new ClosedCaptionsFileService(ProjectFile.Current.Project, new PathWrapper(), new FileSystemWrapper());
        
        IAsset closedCaptionsAsset = closedCaptionsService.CreateClosedCaptionsAsset(vttFileName);

        if (closedCaptionsAsset is IMutableAsset mutableAsset)
        {
            mutableAsset.CalculateDisplayName(GetCaptionBaseName(Asset));
            // OriginalFilename is copied from the display name just calculated rather than from
            // the temporary file name.
            mutableAsset.OriginalFilename = mutableAsset.DisplayName;
        }

        // Captions are marked as generated, unmodified and still needing approval.
        closedCaptionsAsset.GenerationData = new AiCaptionsGenerationData(hasBeenModified: false, needsApproval: true);

        SetClosedCaptionsOnConsumers(Asset, closedCaptionsAsset, ProjectFile.Current.Project.IsMultiLanguageProject);

        // The captions are set on the consumers and also on the media asset itself, which is
        // flagged as having captions.
        if (Asset is IMutableMediaAsset mediaAsset)
        {
            mediaAsset.ClosedCaptionsAsset = closedCaptionsAsset;
            mediaAsset.HasClosedCaptions = true;
        }
    }

    private void HandleException(Exception ex)
    {
        // Only an OperationCanceledException whose token is cancelled counts as Cancelled; one
        // with an uncancelled token falls through to the generic Error branch.
        if (ex is OperationCanceledException { CancellationToken.IsCancellationRequested: true })
        {
            status = AiCaptionGenerationStatus.Cancelled;
        }
        else if (ex is AiCaptionsException aiException)
        {
            // The recorded error is the exception's type name, for example "AiCaptionsException",
            // not its message.
            error = ex.GetType().Name;
            FailureReason = aiException.Reason;
            status = AiCaptionGenerationStatus.Error;
        }
        else
        {
            error = ex.GetType().Name;
            status = AiCaptionGenerationStatus.Error;

            if (IsReportableException(ex))
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
        }
    }

    /// <summary>
    /// HTTP and invalid-data failures still mark the run as Error but are not sent to the error
    /// reporter.
    /// </summary>
    private bool IsReportableException(Exception ex)
    {
        return ex is not HttpRequestException
            and not InvalidDataException;
    }

    public void Cancel()
    {
        cancellationTokenSource?.Cancel();
    }

    /// <summary>
    /// The error entry is null for runs that handled no failing exception.
    /// </summary>
    private void TrackAnalytics(double timeInSeconds)
    {
        Zaldaren.Instances.Analytics.Track("ai-captions-generated", new Dictionary<string, object>
        {
            {"ai-captions-generation-source", source.ToString() },
            {"ai-captions-generation-time", timeInSeconds },
            {"ai-captions-generation-status", status.ToString() },
            {"ai-captions-generation-error", error }
        });
    }

    /// <summary>
    /// A single client is shared by every generator instance.
    /// </summary>
    private static readonly HttpClient HttpClient = new HttpClient();

    public void Dispose()
    {
        cancellationTokenSource?.Dispose();
        // Afterwards Cancel becomes a no-op.
        cancellationTokenSource = null!;
    }
}
