/*
 * Drives an offscreen Chromium browser through a web project frame by frame and writes each
 * captured frame to a bitmap output stream that produces an MP4. The constructor builds the
 * browser, exposes a callbacks object that feeds slide, media, video and frame-ready events into
 * this class, and hooks encoder progress and parent-process death. RecordToMp4 waits for browser
 * initialization, loads the page with automation query parameters and waits for page load and
 * project start. It then loops: request the next frame, wait for playing videos to move on,
 * capture and validate a screenshot, save it, and ask the player to advance. The isRecording flag
 * is shared between that loop and the handlers that stop it; afterwards the stream is stopped and
 * a sidecar of media start frames is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Zaldaren.Drawing.IntelPrimitives;
using Microsoft.VisualStudio.Threading;
using CefSharp.DevTools.Page;
using Zaldaren.Design.Publish.MP4;
using CefSharp;
using CefSharp.JavascriptBinding;
using CefSharp.OffScreen;
using Serilog;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Video.Encoder;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using ChromiumWebBrowser = CefSharp.OffScreen.ChromiumWebBrowser;
using System.Drawing.Imaging;
using System.Globalization;

namespace Zaldaren.PublishToMp4;

#pragma warning disable CS4014 // no need to await javascript method calls

/// <summary>
/// Owns the offscreen browser and the most recently saved screenshot; Dispose releases both and
/// detaches the console handler.
/// </summary>
[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable",
    Justification = "dispose handled")]
internal sealed class ChromiumMp4Recorder : IDisposable
{
    /// <summary>
    /// Converts the frames-per-second rate into the per-frame time in milliseconds.
    /// </summary>
    internal const float MsPerSecond = 1000;

    /// <summary>
    /// Checked in EncoderProgressReported against the encoded duration, which is frame count times
    /// frame time.
    /// </summary>
    private const int MaxDurationMinutes = 120;
    /// <summary>
    /// Compared with the encoder's reported file size in KB.
    /// </summary>
    private const int MaxFileSizeKb = 4000000;
    private const int ScreenshotValidationDelayMs = 50;
    /// <summary>
    /// ValidateScreenshot accepts a frame once the retry counter reaches 5, so one frame gets at
    /// most six captures, 50 ms apart.
    /// </summary>
    private const int ScreenshotValidationRetries = 5;
    private const float FlickerDetectionThreshold = 0.1f; // allow for up to 10% dip from previous capture
    /// <summary>
    /// One budget used twice per frame: for the page's frame-ready signal and for the whole
    /// screenshot capture and validation loop.
    /// </summary>
    private static readonly TimeSpan FrameRenderTimeout = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Query parameters appended to the input address when missing; the frame time is formatted
    /// into the last one.
    /// </summary>
    private const string NoFrameParam = "noframe=1";
    private const string AutomationParam = "automation=1";
    private const string OverrideClockParam = "overrideclock=1";
    private const string FrameTimeMsParam = "frametimems={0}";

    private readonly Serilog.ILogger logger;
    private readonly IBitmapOutputStream outputStream;
    private readonly ConsoleProgressReporter progressReporter;
    private readonly ChromiumWebBrowser browser;
    private readonly float frameTimeMs;
    private readonly string inputAddress;
    private readonly JavaScriptCallbacks javaScriptCallbacks;
    /// <summary>
    /// Reset before each frame request and set by NextFrameReady, so RequestNextFrameAsync waits
    /// until the page reports the frame ready.
    /// </summary>
    private readonly AsyncManualResetEvent frameLock;
    private readonly ProjectVideos projectVideos;
    private readonly DuplicateFrameTracker duplicateFrameTracker;

    /// <summary>
    /// Keeps its default value unless the encoder limits set MaxDurationOrSizeReached; RecordToMp4
    /// returns it.
    /// </summary>
    private Mp4CaptureProcessReturnCode returnCode;
    /// <summary>
    /// Shared stop flag: set by RecordToMp4, cleared by the encoder limit check or the parent
    /// process dying, and read by the capture loop and the video wait.
    /// </summary>
    private bool isRecording;
    /// <summary>
    /// Number of frames written so far; media and slide events use it as the frame index at which
    /// they happened.
    /// </summary>
    private long frameCount;
    private string currentSlideId;
    /// <summary>
    /// The last written bitmap, kept for duplicate comparison with the next frame and disposed when
    /// replaced.
    /// </summary>
    private Bitmap lastScreenshot;
    /// <summary>
    /// Sum of the last accepted screenshot, used as the flicker baseline; -1 until the first frame.
    /// </summary>
    private double lastScreenshotSum = -1;
    /// <summary>
    /// Sum of the last written frame; equality with lastScreenshotSum marks the new frame as a
    /// possible duplicate.
    /// </summary>
    private double lastSavedScreenshotSum = -1;
    /// <summary>
    /// Maps each media id to the frame at which it first started; written to the sidecar after
    /// capture.
    /// </summary>
    private Dictionary<string, long> mediaDictionary;
    /// <summary>
    /// Revisions of the playing videos taken just before each advance and compared after it by
    /// AdvanceFrameWaitPolicy.
    /// </summary>
    private IReadOnlyDictionary<string, long> previousFrameRevisions =
        new Dictionary<string, long>();


    internal ChromiumMp4Recorder(
        ILogger logger,
        IBitmapOutputStream outputStream,
        Zaldaren.Model.IErrorReporter errorReporter,
        ConsoleProgressReporter progressReporter,
        ParentProcessMonitor parentProcessMonitor,
        Uri inputAddressUri,
        int frameWidth,
        int frameHeight,
        int framesPerSecond)
    {
        this.logger = logger;
        this.outputStream = outputStream;
        this.progressReporter = progressReporter;

        // Example: 30 fps gives 1/30 × 1000 = 33.333…, rounded to 33.33 ms; 24 fps gives 41.67 ms.
        frameTimeMs = (float)Math.Round(((1.0f / framesPerSecond) * MsPerSecond), 2);
        // Must follow the frame time calculation, since the address carries frameTimeMs in its
        // query.
        inputAddress = GetInputAddressString(inputAddressUri);

        logger.Information(
            "Initializing ChromiumMp4Recorder Dimensions={FrameWidth}x{FrameHeight} Fps={FramesPerSecond} FrameTimeMs={FrameTimeMs} InputAddress={InputAddressUri}",
            frameWidth, frameHeight, framesPerSecond, frameTimeMs, inputAddressUri);

        // The callbacks object turns calls from page script into the slide, media, video and
        // frame-ready events handled below.
        javaScriptCallbacks = new JavaScriptCallbacks(logger);
        javaScriptCallbacks.SlideStarted += SlideStarted;
        javaScriptCallbacks.MediaStarted += MediaStarted;
        javaScriptCallbacks.MediaPaused += MediaPaused;
        javaScriptCallbacks.VideoEvent += VideoEvent;
        javaScriptCallbacks.NextFrameReadyEvent += NextFrameReady;
        frameLock = new AsyncManualResetEvent(initialState: true);
        projectVideos = new ProjectVideos(logger);
        // The tracker asks for the ids of the currently playing videos through this delegate
        // whenever it needs them.
        duplicateFrameTracker = new DuplicateFrameTracker(
            logger,
            () =>
                projectVideos.GetPlayingVideos()
                    .Select(video => video.Id)
                    .ToList());

        var settings = new BrowserSettings
        {
            WindowlessFrameRate = framesPerSecond
        };

        // Created blank; the project address is loaded in RecordToMp4. The size set here is the
        // frame size CompositorFrameCapture requires of every screenshot.
        browser = new ChromiumWebBrowser(string.Empty, settings)
        {
            Size = new Size(frameWidth, frameHeight),
            RequestHandler = new ChromiumRendererTelemetryHandler(
                "ChromiumMp4Recorder",
                errorReporter)
        };

        // The callbacks object is exposed to page script as "events", with member names converted
        // to camelCase.
        browser.JavascriptObjectRepository.NameConverter =
            new CamelCaseJavascriptNameConverter();
        browser.JavascriptObjectRepository.Register(
            "events", javaScriptCallbacks, null);
        browser.JavascriptObjectRepository.ObjectBoundInJavascript += (s, e) =>
            logger.Information("Javascript object bound {ObjectName}", e.ObjectName);

        // Initialization finishes asynchronously; RecordToMp4 waits for it through
        // InitializeBrowser.
        browser.CreateBrowser();
        logger.Debug("Browser created; awaiting initialization and JS object binding.");

        browser.ConsoleMessage += Browser_ConsoleMessage;

        // Encoder progress drives both the console progress line and the duration and size limits.
        outputStream.EncoderProgressReported += EncoderProgressReported;

        if (parentProcessMonitor is not null)
        {
            // Parent death only clears the flag; the capture loop stops at its next check.
            parentProcessMonitor.ParentProcessDied += (sender, args) =>
                isRecording = false;
            parentProcessMonitor.StartMonitoring();
        }
    }

    public void Dispose()
    {
        if (browser is not null)
        {
            browser.ConsoleMessage -= Browser_ConsoleMessage;
        }

        browser?.Dispose();
        lastScreenshot?.Dispose();
    }

    internal async Task<Mp4CaptureProcessReturnCode> RecordToMp4()
    {
        logger.Information("Starting MP4 recording workflow.");

        // InitializeBrowser waits for the BrowserInitialized event, so it is awaited only while
        // the browser is not yet initialized.
        if (!browser.IsBrowserInitialized)
        {
            logger.Debug("Browser not initialized; waiting for InitializeBrowser.");
            await InitializeBrowser().ConfigureAwait(false);
            logger.Debug("Browser initialization finished.");
        }

        // Cleared per recording so the sidecar holds only this run's media starts.
        mediaDictionary = [];

        logger.Debug("Setting up PageLoaded and ProjectStarted tasks.");

        logger.Information("Loading input address {InputAddress}", inputAddress);

        await javaScriptCallbacks.WaitForAutomationAsync(() =>
        {
            // Both waits subscribe to their events before Load is called, so a fast page load or
            // project start cannot fire before the handlers exist.
            Task[] tasks = [PageLoaded(), ProjectStarted()];
            var allTasks = Task.WhenAll(tasks);
            browser.Load(inputAddress);
            return allTasks;
        }).ConfigureAwait(false);

        logger.Information(
            "Initial page load & project start complete SlideId={CurrentSlideId}",
            currentSlideId);

        var stopwatch = new System.Diagnostics.Stopwatch();

        // Starting at 0 makes the first capture frame 0, which ValidateScreenshot accepts without
        // a flicker check and uses as the baseline.
        frameCount = 0;

        stopwatch.Start();

        isRecording = true;

        logger.Debug("Entering frame capture loop.");

        // Each pass captures the current frame, then asks the player to advance; a false result
        // from AdvanceFrame (end of project or a failed script call) or a cleared flag ends the
        // loop.
        do
        {
            await TakeScreenshot().ConfigureAwait(false);
        } while (isRecording && await AdvanceFrame().ConfigureAwait(false));

        logger.Debug(
            "Exited frame capture loop IsRecording={IsRecording} FrameCount={FrameCount}",
            isRecording, frameCount);

        if (isRecording)
        {
            // save the last screenshot since the do while loop won't pass this.IsRecording check
            // so our last frame will never be saved.
            await TakeScreenshot().ConfigureAwait(false);
        }

        stopwatch.Stop();

        // The stream is stopped before its output file is read back for the actual duration.
        outputStream.Stop();
        CompleteFrameTracking();

        var durationMs = MediaInfoReader.ReadMediaInfo(outputStream.OutputPath)
            .Duration.TotalMilliseconds;

        // The sidecar gets the first-start frame per media id plus the total frame count and the
        // file's duration.
        MediaStartedEventSerializer.Serialize(
            outputStream.OutputPath, mediaDictionary, frameCount, durationMs);

        logger.Debug(
            "Serialized media start sidecar with {MediaStartedEvents} entries",
            mediaDictionary.Count);

        logger.Information(
            "Capture complete ElapsedMs={ElapsedMs} DurationMs={DurationMs} Frames={FrameCount} DuplicateRuns={DuplicateRuns} LongestDuplicateRun={LongestDuplicateRun}",
            stopwatch.ElapsedMilliseconds,
            durationMs,
            frameCount,
            duplicateFrameTracker.DuplicateRunCount,
            duplicateFrameTracker.LongestDuplicateRun);

        logger.Information(
            "Total media started events: {MediaDictionaryCount}", mediaDictionary.Count);

        logger.Information(
            "Recording finished ReturnCode={ReturnCode}", returnCode);

        return returnCode;
    }

    /// <summary>
    /// One frame: wait for the page to render the requested frame, wait for playing videos to move
    /// on, then capture until a screenshot passes validation, and save it.
    /// </summary>
    private async Task TakeScreenshot()
    {
        logger.Verbose("Capturing frame {FrameCount}", frameCount);

        await RequestNextFrameAsync().ConfigureAwait(false);

        await javaScriptCallbacks.WaitForAutomationAsync(WaitForVideoUpdatesAsync)
            .ConfigureAwait(false);

        // Recording may have stopped during the waits; then no frame is captured for this pass.
        if (!isRecording)
        {
            return;
        }

        var validationCounter = 0;
        // One stopwatch spans all retries, so each capture gets only what remains of
        // FrameRenderTimeout.
        var captureElapsed = Stopwatch.StartNew();

        Bitmap screenshot;
        while (true)
        {
            screenshot = await CompositorFrameCapture.CaptureAsync(
                CaptureScreenshotAsync,
                browser.Size,
                FrameRenderTimeout - captureElapsed.Elapsed)
                .ConfigureAwait(false);

            try
            {
                // The automation check runs after every capture; if it throws, the new bitmap is
                // disposed, since nothing else owns it yet.
                await javaScriptCallbacks.WaitForAutomationAsync(() => Task.CompletedTask)
                    .ConfigureAwait(false);
            }
            catch
            {
                screenshot.Dispose();
                throw;
            }

            if (ValidateScreenshot(screenshot, frameCount, validationCounter))
            {
                break;
            }

            // A rejected screenshot is disposed and retried after 50 ms, with the counter raised
            // so ValidateScreenshot eventually accepts one.
            screenshot?.Dispose();
            await Task.Delay(ScreenshotValidationDelayMs)
                .ConfigureAwait(false);
            validationCounter++;
        }

        // Ownership of the accepted bitmap passes to SaveScreenshot.
        SaveScreenshot(screenshot);
    }

    /// <summary>
    /// Opens a DevTools client per call and disposes it afterwards, returning the PNG bytes of the
    /// rendered surface.
    /// </summary>
    private async Task<byte[]> CaptureScreenshotAsync()
    {
        using var devToolsClient = browser.GetDevToolsClient();
        return (await devToolsClient.Page.CaptureScreenshotAsync(
            format: CaptureScreenshotFormat.Png,
            fromSurface: true,
            optimizeForSpeed: true)
            .ConfigureAwait(false)).Data;
    }

    private async Task<bool> AdvanceFrame()
    {
        logger.Verbose("Advancing to next frame. Current frame number={FrameCount}", frameCount);
        // The snapshot is taken before the advance so the next TakeScreenshot can tell which
        // videos have produced a new frame.
        previousFrameRevisions = projectVideos.CreateFrameRevisionSnapshot();

        var response = await browser.EvaluateScriptAsync(
            @"window.GetPlayer().AdvanceFrame();")
            .ConfigureAwait(false);

        // A successful call whose result is false means the player has no more frames.
        if (!response.Success || !(bool)response.Result)
        {
            if (!response.Success)
            {
                logger.Error(
                    "Javascript call to advance to the next frame failed: '{Message}'",
                    response.Message);
            }
            else
            {
                logger.Debug("Reached end of project; no more frames to show.");
            }

            return false;
        }

        return true;
    }

    private async Task WaitForVideoUpdatesAsync()
    {
        // The stopwatch starts per call, so the 30-second video timeout counts from this wait, not
        // from the frame request.
        var videoUpdateStopwatch = Stopwatch.StartNew();
        await AdvanceFrameWaitPolicy.WaitForVideoUpdatesAsync(
            projectVideos.GetPlayingVideos,
            previousFrameRevisions,
            Task.Delay,
            () => videoUpdateStopwatch.Elapsed,
            () => isRecording).ConfigureAwait(false);
    }


    private async Task RequestNextFrameAsync()
    {
        logger.Verbose("Requesting next frame CurrentFrame={FrameCount}", frameCount);

        // Resetting first means a set left over from the previous frame cannot satisfy this wait.
        frameLock.Reset();

        // Not awaited; the page signals completion through NextFrameReady.
        browser.ExecuteScriptAsync(@"window.RequestNextFrame()");

        // If the signal does not arrive within FrameRenderTimeout, WaitAsync throws
        // TimeoutException.
        await javaScriptCallbacks.WaitForNextFrameAsync(
            () => frameLock.WaitAsync().WaitAsync(FrameRenderTimeout))
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Example at 30 fps: an address with no query gets
    /// ?noframe=1&amp;automation=1&amp;overrideclock=1&amp;frametimems=33.33. With a query, only
    /// the parameters not already present (by case-insensitive substring match) are appended with
    /// &amp;.
    /// </summary>
    private string GetInputAddressString(Uri inputAddressUri)
    {
        // Invariant culture keeps the decimal point a period whatever the machine's locale.
        var frameTimeParameter = string.Format(CultureInfo.InvariantCulture, FrameTimeMsParam, frameTimeMs);
        if (string.IsNullOrWhiteSpace(inputAddressUri.Query))
        {
            return $"{inputAddressUri}?{NoFrameParam}&{AutomationParam}" +
                $"&{OverrideClockParam}&{frameTimeParameter}";
        }

        var result = inputAddressUri.ToString();
        if (inputAddressUri.Query.IndexOf(
                NoFrameParam,
                comparisonType: StringComparison.OrdinalIgnoreCase) < 0)
        {
            result += '&' + NoFrameParam;
        }

        if (inputAddressUri.Query.IndexOf(
                AutomationParam,
                comparisonType: StringComparison.OrdinalIgnoreCase) < 0)
        {
            result += '&' + AutomationParam;
        }

        if (inputAddressUri.Query.IndexOf(
                OverrideClockParam,
                comparisonType: StringComparison.OrdinalIgnoreCase) < 0)
        {
            result += '&' + OverrideClockParam;
        }

        if (inputAddressUri.Query.IndexOf(
                string.Format(FrameTimeMsParam, string.Empty),
                comparisonType: StringComparison.OrdinalIgnoreCase) < 0)
        {
            result += '&' + frameTimeParameter;
        }

        return result;
    }

    private void EncoderProgressReported(
        object? sender,
        ThreeSixty.Model.EventArgs<EncoderProgressReport> e)
    {
        // Example: at 33.33 ms per frame, 216,000 frames give 7,199,280 ms, about 119.99 minutes,
        // just under the 120-minute limit.
        TimeSpan totalDurationEncoded = TimeSpan.FromMilliseconds(e.Value.FrameCount * frameTimeMs);

        // When a limit is hit, the return code is set and recording stops; no progress line is
        // written for that report.
        if (totalDurationEncoded.TotalMinutes >= MaxDurationMinutes
            || e.Value.FileSizeKb >= MaxFileSizeKb)
        {
            logger.Warning(
                "Reached maximum duration or maximum file size during MP4 capture; recording cancelled. Duration (minutes): {TotalDurationTotalMinutes} File size (kb): {ValueFileSizeKb}",
                totalDurationEncoded.TotalMinutes, e.Value.FileSizeKb);
            returnCode = Mp4CaptureProcessReturnCode.MaxDurationOrSizeReached;
            isRecording = false;
            return;
        }

        progressReporter.ReportProgress(totalDurationEncoded, currentSlideId);
    }

    private void SaveScreenshot(Bitmap screenshot)
    {
        // ValidateScreenshot has already stored the new frame's sum, so this compares it with the
        // last written frame's sum; only on equal sums is the previous bitmap handed to the
        // tracker for comparison.
        var duplicateVisual = lastScreenshotSum == lastSavedScreenshotSum
            ? lastScreenshot
            : null;
        duplicateFrameTracker.TrackFrame(
            duplicateVisual,
            screenshot,
            frameCount,
            currentSlideId);

        // The previous bitmap is disposed even if WriteFrame throws; the new one stays as
        // lastScreenshot for the next comparison.
        var previousScreenshot = lastScreenshot;
        lastScreenshot = screenshot;
        lastSavedScreenshotSum = lastScreenshotSum;

        try
        {
            outputStream.WriteFrame(screenshot);
        }
        finally
        {
            previousScreenshot?.Dispose();
        }

        // Counted only after a successful write.
        frameCount++;

        if (frameCount % 50 == 0)
        {
            logger.Debug("Saved frame {FrameCount}", frameCount);
        }
    }

    private bool ValidateScreenshot(
        Bitmap screenshot,
        long currentFrameIndex,
        int validationTryCounter)
    {
        // A null capture fails validation and is retried.
        if (screenshot is null)
        {
            return false;
        }

        var screenshotSum = Imaging.CalculateSum(screenshot);

        // The first frame is always accepted and sets the flicker baseline.
        if (currentFrameIndex == 0)
        {
            lastScreenshotSum = screenshotSum;
            return true;
        }

        var isValid = true;

        // handle potential image flickering.
        // note that this requirement means that slides with significant content will often require at least 2 attempts to
        // capture (first attempt == empty due to page transition that is done on the first frame this is invoked on.
        // unless images are already on the current slide - then they'll simply be delayed in appearing.
        if ((lastScreenshotSum - screenshotSum) / lastScreenshotSum >= FlickerDetectionThreshold)
        {
            logger.Warning(
                "Last screenshot sum is significantly lower than previous; failing validation for possible flicker." +
                " last sum = {LastScreenshotSum} new sum = {ScreenshotSum}", lastScreenshotSum, screenshotSum);
            isValid = false;
        }

        // After five retries the screenshot is accepted even if it still looks like flicker; a
        // rejected one leaves the baseline unchanged.
        if (isValid || validationTryCounter >= ScreenshotValidationRetries)
        {
            lastScreenshotSum = screenshotSum;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Closes duplicate tracking and releases the last kept bitmap, nulling it so Dispose does not
    /// dispose it a second time.
    /// </summary>
    private void CompleteFrameTracking()
    {
        duplicateFrameTracker.Complete();
        lastScreenshot?.Dispose();
        lastScreenshot = null;
    }

    /// <summary>
    /// Only the first start of each id is recorded; later starts keep the original frame.
    /// </summary>
    private void AddMediaStart(string id)
    {
        if (!mediaDictionary.ContainsKey(id))
        {
            mediaDictionary[id] = frameCount;
        }
    }

    /// <summary>
    /// A pause on a later frame than the recorded start leaves the entry as it is.
    /// </summary>
    private void AddMediaPause(string id)
    {
        // When a video is looping, there will be an additional "paused event" between every loop.
        // Those are caused by a Javscript Pause event, which is synchronously followed by a start
        // event. As such, skip the pause event when it occurs at the same time as the start event.
        if (mediaDictionary.TryGetValue(id, out var currentFrameCount) && currentFrameCount == frameCount)
        {
            // remove needed in case we've ended up with the play event being recorded AFTER the pause event:
            // event ordering by frame isn't guaranteed in PublishToMp4 scenario because:
            // start event can incorrectly start BEFORE pause event (with border cases),
            // because the ProjectVideo.TryAdvanceFrames function reads the start and end times from the video's
            // div element attributes, but the video position reported in javascript to .NET is read from the player.
            mediaDictionary.Remove(id);
            return;
        }
    }

    /// <summary>
    /// The slide id set here goes into progress lines and duplicate tracking.
    /// </summary>
    private void SlideStarted(object? sender, ThreeSixty.Model.EventArgs<string> args)
    {
        logger.Information(
            "Changed to slide {SlideId} at capture frame {FrameCount}", args.Value, frameCount);
        currentSlideId = args.Value;
    }

    private void MediaStarted(object? sender, ThreeSixty.Model.EventArgs<string> args)
    {
        logger.Debug("media started with id = {MediaId} at frame = {FrameCount}", args.Value, frameCount);
        AddMediaStart(args.Value);
    }

    private void MediaPaused(object? sender, ThreeSixty.Model.EventArgs<string> args)
    {
        logger.Debug("media paused with id = {MediaId} at frame = {FrameCount}", args.Value, frameCount);
        AddMediaPause(args.Value);
    }

    /// <summary>
    /// Releases the wait in RequestNextFrameAsync.
    /// </summary>
    private void NextFrameReady(object? sender, EventArgs e)
    {
        logger.Verbose("Next frame ready.");
        frameLock.Set();
    }

    /// <summary>
    /// Play and Pause update both the start map and the video states; Complete and Seeked only
    /// change the video state, and any other value throws.
    /// </summary>
    private void VideoEvent(object? sender, ThreeSixty.Model.EventArgs<string, VideoEvents, double> args)
    {
        logger.Verbose(
            "Video event - Video Id = {VideoId} | Event Name = {VideoEvent}", args.Item1, args.Item2);
        var videoId = args.Item1;
        var eventName = args.Item2;
        var mediaTime = args.Item3;
        switch (eventName)
        {
            case VideoEvents.Play:
                AddMediaStart(videoId);
                projectVideos.AddOrUpdate(videoId, VideoState.Playing, mediaTime);
                break;
            case VideoEvents.Pause:
                AddMediaPause(videoId);
                projectVideos.AddOrUpdate(videoId, VideoState.Paused, mediaTime);
                break;
            case VideoEvents.Complete:
                projectVideos.AddOrUpdate(videoId, VideoState.Stopped, mediaTime);
                break;
            case VideoEvents.Seeked:
                projectVideos.AddOrUpdate(videoId, VideoState.Unknown, mediaTime);
                break;
            default:
                throw new ArgumentOutOfRangeException(
                    $"Unexpected VideoEvents value: {args.Item2}");
        }
    }

    /// <summary>
    /// A console error with this prefix is passed to the callbacks as an automation failure and is
    /// also logged below.
    /// </summary>
    private void Browser_ConsoleMessage(object? sender, ConsoleMessageEventArgs e)
    {
        if (e.Level == LogSeverity.Error
            && e.Message.StartsWith("Video automation failure reporting unavailable:", StringComparison.Ordinal))
        {
            javaScriptCallbacks.OnAutomationFailed("failure reporting", e.Message);
        }

        switch (e.Level)
        {
            case LogSeverity.Error:
                logger.Error(
                    "Browser console error {Source}:{Line} {Message}", e.Source, e.Line, e.Message);
                break;
            case LogSeverity.Warning:
                logger.Warning(
                    "Browser console warning {Source}:{Line} {Message}", e.Source, e.Line, e.Message);
                break;
            case LogSeverity.Fatal:
                logger.Fatal(
                    "Browser console fatal {Source}:{Line} {Message}", e.Source, e.Line, e.Message);
                break;
            default:
                logger.Information(
                    "Browser console {Level} {Source}:{Line} {Message}", e.Level, e.Source, e.Line, e.Message);
                break;
        }
    }

    /// <summary>
    /// Completes on the first BrowserInitialized event; the handler unsubscribes itself so it runs
    /// once.
    /// </summary>
    private Task InitializeBrowser()
    {
        var taskCompletion = new TaskCompletionSource<bool>();
        EventHandler handler = null;
        handler = (sender, args) =>
        {
            browser.BrowserInitialized -= handler;
            logger.Information(
                "Browser initialized WindowHandle={WindowHandle}", browser.GetBrowserHost()?.GetWindowHandle());
            taskCompletion.TrySetResult(true);
        };

        browser.BrowserInitialized += handler;
        // On machine with search indexer active:
        // On slow machines, can take between 30 seconds and timeout after a minute to initialize.
        // Going to go w/ infinite wait here. If there's truly an initialization failure outside of this,
        // then the host process for this mp4 recorder will need to deal with it w/ its own more appropriate timeout.
        // At the least, publishing should be cancellable in all cases.

        return taskCompletion.Task;
    }

    /// <summary>
    /// Ignores changes while the page is loading, completes at the first change to not loading,
    /// then unsubscribes.
    /// </summary>
    private Task PageLoaded()
    {
        var taskCompletion = new TaskCompletionSource<bool>();
        EventHandler<LoadingStateChangedEventArgs> handler = null;
        handler = (sender, args) =>
        {
            if (args.IsLoading)
            {
                return;
            }

            browser.LoadingStateChanged -= handler;
            logger.Information(
                "Page finished loading CanExecuteJavascriptInMainFrame={CanExecuteJavascript}",
                browser.CanExecuteJavascriptInMainFrame);
            taskCompletion.TrySetResult(true);
        };

        browser.LoadingStateChanged += handler;
        return taskCompletion.Task;
    }

    /// <summary>
    /// Completes on the page's first project-started callback and records its slide id as the
    /// starting slide.
    /// </summary>
    private Task ProjectStarted()
    {
        var taskCompletion = new TaskCompletionSource<bool>();
        EventHandler<ThreeSixty.Model.EventArgs<string>> handler = null;
        handler = (sender, args) =>
        {
            javaScriptCallbacks.ProjectStarted -= handler;
            currentSlideId = args.Value;
            taskCompletion.TrySetResult(true);
        };

        javaScriptCallbacks.ProjectStarted += handler;
        return taskCompletion.Task;
    }
}
#pragma warning restore CS4014 // no need to await javascript method calls
