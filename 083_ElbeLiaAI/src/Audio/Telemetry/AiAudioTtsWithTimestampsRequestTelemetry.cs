/*
 * Decides whether an exception should be kept out of error reporting because its message, or any
 * nested exception's message, names the text-to-speech with-timestamps path.
 */
using System;
namespace ElbeLia.AI.Audio.Telemetry;

/// <summary>
/// Best-effort telemetry for Text-to-Speech requests that include timestamps.
/// </summary>
internal static class AiAudioTtsWithTimestampsRequestTelemetry
{
    /// <summary>
    /// Searches the exception, its InnerException chain and each AggregateException child,
    /// depth-first; a null branch yields false.
    /// </summary>
    internal static bool ShouldSuppressErrorReporting(Exception? exception)
    {
        if (exception is null)
        {
            return false;
        }

        if (IsTTSTimestampFailure(exception.Message))
        {
            return true;
        }

        if (ShouldSuppressErrorReporting(exception.InnerException))
        {
            return true;
        }

        if (exception is AggregateException aggregateException)
        {
            foreach (var innerException in aggregateException.InnerExceptions)
            {
                if (ShouldSuppressErrorReporting(innerException))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private static bool IsTTSTimestampFailure(string? message)
    {
        if (string.IsNullOrEmpty(message))
        {
            return false;
        }

        // Both fragments must appear, ignoring case: "/ai/audio/text-to-speech/x/with-timestamps"
        // matches, while a path without "/with-timestamps" does not.
        return message.Contains("/ai/audio/text-to-speech/", StringComparison.OrdinalIgnoreCase) &&
               message.Contains("/with-timestamps", StringComparison.OrdinalIgnoreCase);
    }
}
