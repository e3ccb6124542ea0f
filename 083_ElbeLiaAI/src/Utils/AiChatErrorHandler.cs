/*
 * Turns exceptions raised during an AI chat into the user-facing message to show, taken from
 * ErrorMessages, and logs every case except cancellation. Handle picks a branch by exception type.
 * Exceptions that are not otherwise matched are handed to a helper that inspects their inner
 * exception. The helpers map HTTP status flags or the chat finish reason to a specific message,
 * and fall back to the generic error.
 */
using System;
using System.Net;
using System.Net.Http;
using ElbeLia.AI.Chat.Errors;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;

using Serilog;
using Serilog.Events;

namespace ElbeLia.AI.Utils;

internal class AiChatErrorHandler
{
    public static string Handle(Exception e, ILogger logger)
    {
        // Arm order matters: network and finish exceptions are matched by type before the
        // inner-exception arm, so a WebException that wraps another exception still yields
        // NetworkError.
        var errorMessage = e switch
        {
            OperationCanceledException =>
                /* This is very chatty, as this error occurs every time the user cancels a chat response, so we don't log it */
                string.Empty,
            WebException or HttpRequestException =>
                HandleNetworkException(),
            UnexpectedFinishException ex =>
                HandleUnexpectedFinishException(ex),
            null =>
                string.Empty,
            { } ex when ex.InnerException is not null =>
                HandleInnerException(ex.InnerException),
            _ =>
                ErrorMessages.GenericError
        };

        // General error logging
        if (e is not OperationCanceledException)
        {
            logger?.Error(e, "AI Chat error occurred: {ErrorMessage}", errorMessage);
        }

        // Cancellation and null input both return an empty string.
        return errorMessage;
    }

    /// <summary>
    /// Only the direct inner exception is inspected. If a client exception reports both flags,
    /// IsUnauthorized is checked first, so it yields UnauthorizedError.
    /// </summary>
    private static string HandleInnerException(Exception innerException) => innerException switch
    {
        HttpClientException clientException => clientException switch
        {
            _ when clientException.IsUnauthorized => ErrorMessages.UnauthorizedError,
            _ when clientException.IsForbidden => ErrorMessages.PermissionsError,
            _ => ErrorMessages.GenericError
        },
        _ => ErrorMessages.GenericError
    };

    private static string HandleNetworkException() => ErrorMessages.NetworkError;

    /// <summary>
    /// Only the content-filter and length finish reasons get their own messages; any other reason
    /// maps to the generic error.
    /// </summary>
    private static string HandleUnexpectedFinishException(UnexpectedFinishException ex) => ex.FinishReason switch
    {
        ChatFinishReason.ContentFilter => ErrorMessages.ContentFilterError,
        ChatFinishReason.Length => ErrorMessages.LengthLimitError,
        _ => ErrorMessages.GenericError
    };
}
