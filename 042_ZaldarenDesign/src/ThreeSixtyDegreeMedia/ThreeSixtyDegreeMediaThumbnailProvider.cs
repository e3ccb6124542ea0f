/*
 * Renders a 360° image in an offscreen Chromium browser and captures a screenshot of it as a
 * thumbnail. The constructor creates the browser and editor API and waits for the first PageLoaded
 * value that is true; when it arrives, it loads the image into the player and completes
 * imageLoadTask with true on success or false on failure or cancellation. GetThumbnailAsync must
 * then be called to navigate to the media host page, which is what raises that page-load signal.
 * It then awaits the task and loops: force a repaint, wait, screenshot, until a frame that is
 * neither all-black nor all-white appears or the tries run out. Cancellation is checked between
 * steps and yields null, progress goes to the optional callback, and Dispose releases the editor
 * API before the browser.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.IntelPrimitives;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using CefSharp;
using Microsoft.Extensions.Logging;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

/// <summary>
/// Provides thumbnail (screenshot) images of 360&#176; images which have been configured in a <see cref="ThreeSixtyDegreeMediaProvider"/>.
/// </summary>
internal sealed class ThreeSixtyDegreeMediaThumbnailProvider : IDisposable
{
    /// <summary>
    /// Pause between forcing a repaint and taking the screenshot; across the maximum of 10 tries
    /// this adds up to about 5 seconds of waiting.
    /// </summary>
    private const int ScreenshotTimeoutMs = 500;
    private const int MaxScreenshotTries = 10;
    /// <summary>
    /// IsImageEmpty multiplies this by width × height to get the sum of an all-white frame, e.g.
    /// 100 × 50 × 765 = 3,825,000; a sum at or above that counts as empty.
    /// </summary>
    private const float WhitePixelValue = 3 * byte.MaxValue; // white is 765 [255, 255, 255]
    /// <summary>
    /// Progress milestones in call order: 5 (literal, at the start of GetThumbnailAsync), 10 when
    /// the page loads, 20 when the image loads, then 25 for the first capture attempt.
    /// </summary>
    private const int PageLoadedProgressPercent = 10;
    private const int ImageLoadedProgressPercent = 20;
    private const int ScreenshotCaptureStartingProgressPercent = 25;
    /// <summary>
    /// With a start of 25 and steps of 15, the value would pass 100 after the sixth failed try
    /// (25 + 6 × 15 = 115), so the reported value is capped at 100.
    /// </summary>
    private const int ScreenshotCaptureIncrementProgressPercent = 15;
    private const int ScreenshotAcquiredProgressPercent = 100;

    /// <summary>
    /// Polled through IsCancellationRequested so most steps return null instead of throwing; only
    /// the Task.Delay in the capture loop throws on cancellation.
    /// </summary>
    private readonly CancellationToken cancellationToken;
    private readonly Action<int>? reportProgress;
    private readonly OffscreenChromiumWebBrowser? browser;
    private readonly EditorApi? editorApi;
    /// <summary>
    /// Connects the page-load continuation to GetThumbnailAsync; the result is true only when
    /// LoadImageAsync finished without an exception.
    /// </summary>
    private readonly TaskCompletionSource<bool> imageLoadTask = new();

    internal ThreeSixtyDegreeMediaThumbnailProvider(
        string imageDataUri,
        Size targetSize,
        ThemeColor hotspotColor,
        double initialLatitude = 0,
        double initialLongitude = 0,
        CancellationToken cancellationToken = default,
        Action<int>? reportProgress = null)
    {
        Loggers.ThreeSixtyDegreeMedia.LogInformation($"Starting {nameof(ThreeSixtyDegreeMediaThumbnailProvider)} ctor...");
        this.cancellationToken = cancellationToken;
        this.reportProgress = reportProgress;

        // The browser takes the target size, so the captured screenshot has the thumbnail's
        // dimensions.
        browser = new()
        {
            Size = targetSize,
        };

        // Below, FirstAsync(a => a) takes only the first true page-load value, so the image is
        // loaded once per instance.
        editorApi = new(browser);
        
        // once the page loads...
        browser.PageLoaded.FirstAsync(a => a)
            .ToTask()
            .ContinueWith(async _ =>
            {
                // Completing the task with false on cancellation keeps GetThumbnailAsync from
                // waiting forever on imageLoadTask.
                if (!CheckCancellationAndReportProgress(PageLoadedProgressPercent))
                {
                    imageLoadTask.SetResult(false);
                    return;
                }

                Loggers.ThreeSixtyDegreeMedia.LogInformation("Page is loaded; loading image...");

                // Load the 360° image into the player
                try
                {
                    // Hotspot reveal and pulsing are turned off and the player is sized to the
                    // target, so the frame is static when captured; the accent color comes from
                    // the current project's player frame data.
                    await editorApi.LoadImageAsync(
                            imageUri: imageDataUri,
                            initialLatitude,
                            initialLongitude,
                            playerAccentColor: ThreeSixtyDegreeMediaMarkerColorService.GetPlayerAccentColor(ProjectProvider.Current.PlayerFrameData).ToHtml(),
                            hotspotColor: hotspotColor.Color.ToHtml(),
                            hotspotReveal: false,
                            pulseMarkers: false,
                            pulseHotspots: false,
                            slideObjectWidth: targetSize.Width,
                            slideObjectHeight: targetSize.Height,
                            editorSettings: new EditorSettings(ThreeSixtyDegreeImageNavigationType.FreeNavigation).ToJson())
                        .ConfigureAwait(true);
                    imageLoadTask.SetResult(true);
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown; the false result makes
                    // GetThumbnailAsync return null.
                    Loggers.ThreeSixtyDegreeMedia.LogError(ex, "An error occurred while attempting to load a 360° image to capture its thumbnail: {ExceptionMessage}", ex.Message);
                    imageLoadTask.SetResult(false);
                }
            });
    }

    /// <summary>
    /// Loads the current 360&#176; image configuration generate its thumbnail (screenshot) as a <see cref="Bitmap"/>.
    /// </summary>
    /// <returns>A <see cref="Task"/> that represents the asynchronous operation. The result of the task contains the <see cref="Bitmap"/> screenshot.</returns>
    /// <exception cref="OperationCanceledException">
    /// The operation was cancelled before a screenshot image could be captured.
    /// </exception>
    public async Task<Image?> GetThumbnailAsync()
    {
        Loggers.ThreeSixtyDegreeMedia.LogInformation($"Starting {nameof(GetThumbnailAsync)}. Waiting for page load task to complete...");

        if (!CheckCancellationAndReportProgress(5))
        {
            imageLoadTask.SetResult(false);
            return null;
        }

        var mediaHostHtmlPath = ChromiumHelper.GetFilePath("three-sixty-media-host.html");
        
        Loggers.ThreeSixtyDegreeMedia.LogInformation("Web browser initialized. Loading media host html file from path {MediaHostHtmlPath}", mediaHostHtmlPath ?? string.Empty);
        // Navigating here is what raises the PageLoaded signal the constructor subscribed to, so
        // the image load starts only after this call.
        await browser!.LoadUrlAsync(mediaHostHtmlPath).ConfigureAwait(true);

        // Waits until the constructor's continuation has set a result, whether success, failure or
        // cancellation.
        await imageLoadTask.Task.ConfigureAwait(true);

        if (!imageLoadTask.Task.Result || !CheckCancellationAndReportProgress(ImageLoadedProgressPercent))
        {
            return null;
        }

        Loggers.ThreeSixtyDegreeMedia.LogInformation("Successfully loaded image. Beginning screenshot capture attempts.");

        // Progress on successive attempts traced with the constants: 25, 40, 55, 70, 85, 100, then
        // 100 for each remaining try.
        var currentProgressPercent = ScreenshotCaptureStartingProgressPercent;
        var tryCounter = 0;

        while (true)
        {
            if (!CheckCancellationAndReportProgress(currentProgressPercent))
            {
                return null;
            }

            Loggers.ThreeSixtyDegreeMedia.LogInformation("Capturing screenshot for 360° image thumbnail (attempt {ScreenshotAttempt}/{MaxScreenshotAttempts}, previous failed attempts: {ScreenshotRetryCount})", tryCounter + 1, MaxScreenshotTries, tryCounter);
            
            // The offscreen surface may not repaint by itself, so the view is invalidated before
            // each capture.
            ForceBrowserRepaint();
            
            Loggers.ThreeSixtyDegreeMedia.LogInformation("Waiting before capturing screenshot...");
            // Throws OperationCanceledException if cancelled during the wait, which is the
            // exception documented for this method.
            await Task.Delay(ScreenshotTimeoutMs, cancellationToken).ConfigureAwait(true);

            // The using declaration disposes this screenshot when the loop iteration ends or the
            // method returns.
            using var screenshot = browser!.ScreenshotOrNull();

            // Checked again because the delay and capture take time; the progress value is the
            // same as at the start of this attempt.
            if (!CheckCancellationAndReportProgress(currentProgressPercent))
            {
                return null;
            }

            if (!IsImageEmpty(screenshot))
            {
                Loggers.ThreeSixtyDegreeMedia.LogInformation("Screenshot captured from browser was not empty image on attempt {ScreenshotAttempt}/{MaxScreenshotAttempts}; returning.", tryCounter + 1, MaxScreenshotTries);
                ReportProgress(ScreenshotAcquiredProgressPercent);
                // A clone is returned because the screenshot itself is disposed by the using
                // declaration as the method returns.
                return (Bitmap)screenshot!.Clone();
            }

            Loggers.ThreeSixtyDegreeMedia.LogInformation("Screenshot captured from browser was empty image on attempt {ScreenshotAttempt}/{MaxScreenshotAttempts}.", tryCounter + 1, MaxScreenshotTries);
            // tryCounter counts failed attempts, so the check below stops the loop after the tenth
            // empty screenshot.
            tryCounter++;
            currentProgressPercent = Math.Min(currentProgressPercent + ScreenshotCaptureIncrementProgressPercent, ScreenshotAcquiredProgressPercent);

            if (tryCounter >= MaxScreenshotTries)
            {
                Loggers.ThreeSixtyDegreeMedia.LogError("Maximum screenshot attempts reached ({ScreenshotAttempt}/{MaxScreenshotAttempts}). Failed to get 360° image thumbnail.", tryCounter, MaxScreenshotTries);
                return null;
            }
        }
    }

    public void Dispose()
    {
        Loggers.ThreeSixtyDegreeMedia.LogInformation("Inside ThreeSixtyDegreeMediaThumbnailProvider.Dispose()... disposing browser instance.");
        // The editor API is disposed first, while the browser it was built on still exists.
        editorApi!.Dispose();
        browser?.Dispose();
    }

    /// <summary>
    /// Artificially forces the invalidation of the browser surface, which
    /// triggers an immediate and synchronous repaint of the surface.
    /// </summary>
    /// <seealso href="https://github.com/cefsharp/CefSharp/issues/2259#issuecomment-338788968"/>
    private void ForceBrowserRepaint()
    {
        browser!
            .GetBrowserHost()
            .Invalidate(PaintElementType.View);
    }

    /// <summary>
    /// On cancellation no progress is reported and false is returned; callers then return null or
    /// complete imageLoadTask with false.
    /// </summary>
    private bool CheckCancellationAndReportProgress(int progressPercentage)
    {
        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        ReportProgress(progressPercentage);
        return true;
    }

    private bool IsImageEmpty([NotNullWhen(false)] Bitmap? screenshot)
    {
        // A missing screenshot is treated like an empty one, so the loop tries again.
        if (screenshot is null)
        {
            return true;
        }

        double sum = screenshot.CalculateSum();
        
        // A sum of zero means every channel of every pixel is zero, an all-black or blank frame.
        if (sum == 0)
        {
            return true;
        }

        double maxWhite = screenshot.Width * screenshot.Height * WhitePixelValue;

        // Reaching the all-white total means every pixel is fully white, so the player has not
        // drawn anything visible yet.
        return sum >= maxWhite;
    }
    
    private void ReportProgress(int progressPercent)
    {
        reportProgress?.Invoke(progressPercent);
    }
}
