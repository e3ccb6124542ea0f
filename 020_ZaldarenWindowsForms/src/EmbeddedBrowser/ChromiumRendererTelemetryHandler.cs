using System;
using System.Globalization;
using System.Threading;
using Zaldaren.Model;
using CefSharp;
using CefSharp.Handler;
using Serilog;

namespace Zaldaren.Windows.Forms.EmbeddedBrowser;

/// <summary>
///     Emits a Serilog error plus a remote crash report when Chromium's renderer
///     subprocess terminates unexpectedly (typically OOM, occasionally a Chromium
///     bug). Without this handler the embedded WebView just goes to a grey
///     "page unavailable" screen with no upstream signal.
///     Capped per handler instance so a storm of renderer crashes does not flood the remote
///     telemetry sink. The cap is for the lifetime of the handler.
/// </summary>
public class ChromiumRendererTelemetryHandler : RequestHandler
{
    /// <summary>
    /// Checked against a counter that never resets, so at most three reports are sent for the life
    /// of this handler.
    /// </summary>
    private const int MaxReportsPerBrowser = 3;
    private const string OutOfMemoryMessage = "Chromium renderer process terminated: out of memory";
    private const string ProcessCrashedMessage = "Chromium renderer process terminated: crashed";
    private const string ProcessWasKilledMessage = "Chromium renderer process terminated: killed";
    private const string AbnormalTerminationMessage = "Chromium renderer process terminated: abnormal exit";
    private const string UnknownStatusMessage = "Chromium renderer process terminated: unknown status";
    private readonly string browserContext;

    private readonly IErrorReporter? injectedErrorReporter;
    private int reportCount;

    public ChromiumRendererTelemetryHandler(string browserContext, IErrorReporter? errorReporter = null)
    {
        this.browserContext = browserContext;
        injectedErrorReporter = errorReporter;
    }

    protected sealed override void OnRenderProcessTerminated(
        IWebBrowser chromiumWebBrowser,
        IBrowser browser,
        CefTerminationStatus status,
        int errorCode,
        string? errorMessage)
    {
        // CefSharp can fire this callback during Cef.Shutdown or after a
        // process-tree disposal. Anything thrown out of this method would
        // bubble through CefSharp's unmanaged callback frame and crash the whole
        // host process, which is exactly the failure mode we're trying to avoid
        // reporting. Swallow everything defensively - we'd rather lose one
        // telemetry record than poison the managed <-> native boundary.
        try
        {
            // Skips reporting while CEF is shut down, when termination is expected and the browser
            // objects may not be usable.
            if (CefSharp.Cef.IsShutdown)
                return;

            // Increments before the cap check, so concurrent callbacks each get a distinct ordinal
            // and no more than three get past it.
            var ordinal = Interlocked.Increment(ref reportCount);
            if (ordinal > MaxReportsPerBrowser)
                return;

            Log.Logger.ForContext<ChromiumRendererTelemetryHandler>()
                .Error("Chromium renderer terminated in {BrowserContext}: {Status} ({ErrorCode}) {ErrorMessage}",
                    browserContext, status, errorCode, errorMessage);

            // If nobody in the process has a reporter wired up, skip telemetry;
            // the Serilog call above is enough.
            var errorReporter = injectedErrorReporter
                                ?? Zaldaren.Instances.ErrorReporter;
            if (errorReporter is null)
                return;

            // Values are stored as invariant-culture strings so the report reads the same on any
            // machine locale.
            var exception = new ChromiumRendererTerminatedException(DescribeStatus(status))
            {
                Data =
                {
                    ["TerminationStatus"] = status.ToString(),
                    ["ErrorCode"] = errorCode.ToString(CultureInfo.InvariantCulture),
                    ["ErrorMessage"] = errorMessage ?? "(null)",
                    ["BrowserContext"] = browserContext ?? "(unspecified)",
                    ["ReportOrdinal"] = ordinal.ToString(CultureInfo.InvariantCulture)
                }
            };
            // Added after the core facts so a failure reading the browser cannot lose them.
            AddBrowserFacts(exception, browser);

            // Fire and forget - never block the Chromium render thread.
            errorReporter.SendSilentlyAsync(exception).Forget();
        }
        catch
        {
            // Intentionally empty - see comment above.
        }
    }

    /// <summary>
    /// Each fact is read in its own try, so one failing browser property records its exception type
    /// and leaves the others intact.
    /// </summary>
    private static void AddBrowserFacts(Exception exception, IBrowser? browser)
    {
        if (browser is null)
            return;

        try
        {
            exception.Data["BrowserId"] = browser.Identifier.ToString(CultureInfo.InvariantCulture);
        }
        catch (Exception ex)
        {
            exception.Data["BrowserId"] = "(unavailable: " + ex.GetType().Name + ")";
        }

        try
        {
            exception.Data["IsPopup"] = browser.IsPopup.ToString();
        }
        catch (Exception ex)
        {
            exception.Data["IsPopup"] = "(unavailable: " + ex.GetType().Name + ")";
        }

        try
        {
            // Disposes the frame handle after reading its URL.
            using var frame = browser.MainFrame;
            exception.Data["Url"] = frame?.Url ?? "(no main frame)";
        }
        catch (Exception ex)
        {
            exception.Data["Url"] = "(unavailable: " + ex.GetType().Name + ")";
        }
    }

    /// <summary>
    /// Any status not listed, including a normal exit, falls back to the unknown-status message.
    /// </summary>
    private static string DescribeStatus(CefTerminationStatus status)
    {
        switch (status)
        {
            case CefTerminationStatus.OutOfMemory:
                return OutOfMemoryMessage;
            case CefTerminationStatus.ProcessCrashed:
                return ProcessCrashedMessage;
            case CefTerminationStatus.ProcessWasKilled:
                return ProcessWasKilledMessage;
            case CefTerminationStatus.AbnormalTermination:
                return AbnormalTerminationMessage;
            default:
                return UnknownStatusMessage;
        }
    }
}

public sealed class ChromiumRendererTerminatedException : Exception
{
    internal ChromiumRendererTerminatedException(string message) : base(message)
    {
    }
}
