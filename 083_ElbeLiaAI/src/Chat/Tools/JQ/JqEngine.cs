/*
 * Runs a jq query off the caller's thread: it checks that the native jq library file is in the
 * application base directory, runs the query through LibJqNative.RunQuery, and turns any reported
 * failure into an InvalidOperationException that carries jq's message.
 */
using System.IO;
using System;
using System.Threading;
using System.Threading.Tasks;
namespace ElbeLia.AI.Chat.Tools.JQ;
using File = System.IO.File;

using global::Serilog;

using Microsoft.VisualStudio.Threading;

internal class JqEngine
{
    private readonly ILogger logger;

    public JqEngine(ILogger logger)
    {
        this.logger = logger.ForContext<JqEngine>();
    }

    public async Task<string> ExecuteJqQueryAsync(string query, string jsonInput, CancellationToken cancellationToken)
    {
        this.logger.Debug("JqEngine jq query: {JqQuery}, json input: {JsonInput}", query, jsonInput);

        var jqDllPath = Path.Combine(AppContext.BaseDirectory, LibJqNative.LibJqDll);
        if (!File.Exists(jqDllPath))
        {
            throw new InvalidOperationException($"{LibJqNative.LibJqDll} not found at {jqDllPath}");
        }

        // Moves to a thread-pool thread so the blocking native run does not occupy a calling UI or
        // joinable-task thread.
        await TaskScheduler.Default;
        (string result, bool ok) = LibJqNative.RunQuery(query, jsonInput, cancellationToken);
        if (!ok)
        {
            throw new InvalidOperationException(result);
        }

        return result;
    }
}
