/*
 * Turns the exception-throwing JqEngine into a (result, error) pair for tools, mapping each
 * failure kind to a tool failure result. The header helper turns a query such as ".slides" into ".
 * as $input | $input |" followed by a newline and ".slides".
 */
using System;
using System.Threading;
namespace ElbeLia.AI.Chat.Tools.JQ;

using System.Globalization;
using System.Text.Json;
using System.Threading.Tasks;

using ElbeLia.AI.Chat.Tools.ToolResults;

using Serilog;

/// <summary>
/// Executes a jq program through the native engine using the standard query header.
/// </summary>
internal static class JqQueryRunner
{
    /// <summary>
    /// Prepends <c>. as $input | $input |</c> so pipeline results still pass through $input.
    /// </summary>
    internal static string BuildStandardQueryHeader(string userQuery) =>
        ". as $input | $input |\n" + userQuery;

    internal static async Task<(string? Result, IToolResult? Error)> ExecuteAsync(
        JqEngine engine,
        ILogger logger,
        string effectiveQuery,
        string jsonInput,
        CancellationToken cancellationToken)
    {
        try
        {
            string jqResult = await engine.ExecuteJqQueryAsync(effectiveQuery, jsonInput, cancellationToken).ConfigureAwait(false);
            return (jqResult, null);
        }
        catch (InvalidOperationException ex)
        {
            // This catches the missing-library error and jq's compile, parse and runtime messages
            // thrown by JqEngine. ObjectDisposedException from the handles also derives from
            // InvalidOperationException and lands here. The message is appended so the caller sees
            // jq's reason.
            logger.Error(ex, "jq query failed with invalid operation error");
            return (
                null,
                ToolResult.Failure(
                    string.Format(CultureInfo.InvariantCulture, "jq query failed to execute, make sure data adheres to the schema, including all enum values. {0}", ex.Message)));
        }
        catch (OperationCanceledException)
        {
            // Cancellation is not logged and gets its own failure text, separate from the generic
            // error.
            return (null, ToolResult.Failure("The operation was cancelled. Do not retry."));
        }
        catch (Exception ex)
        {
            logger.Error(ex, "jq query failed with unexpected error");
            return (null, ToolResult.Failure("An error occurred executing the jq query."));
        }
    }
}
