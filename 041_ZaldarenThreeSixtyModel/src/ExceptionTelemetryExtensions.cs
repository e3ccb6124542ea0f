using System;

namespace Zaldaren.ThreeSixty.Model;

public static class ExceptionTelemetryExtensions
{
    /// <summary>
    /// Sends the exception for telemetry unless this is a handled HTTP condition that is represented
    /// well by an issue, a UI transition, or is too volatile/noisy for telemetry grouping.
    /// </summary>
    public static void SendForTelemetryIfNeeded(this Exception exception)
    {
        // Filtered exceptions are dropped without any report.
        if (!ShouldSendExceptionToTelemetry(exception))
        {
            return;
        }

        // ReSharper disable once MethodSupportsCancellation
        Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
    }

    /// <summary>
    /// Walks the whole InnerException chain, so a suppressed HttpClientException at any depth
    /// silences the outer exception too. Other HTTP codes, such as 404 or 407, are still sent.
    /// </summary>
    internal static bool ShouldSendExceptionToTelemetry(Exception exception)
    {
        // Check both the outer and inner exceptions as clients wrap transport failures.
        for (Exception current = exception; current != null; current = current.InnerException)
        {
            // Authentication/authorization, rate limit and upstream/server errors are normal operational states
            // that should not be flooded to telemetry.
            if (current is HttpClientException httpClientException
                && (httpClientException.IsUnauthorizedOrForbidden
                    || httpClientException.IsRateLimited
                    || httpClientException.IsServerError))
            {
                return false;
            }
        }

        // Keep exceptions that do not match the intentionally suppressed HTTP conditions above visible in telemetry.
        return true;
    }
}
