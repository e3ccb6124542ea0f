using System;
using Microsoft.VisualStudio.Threading;
using Serilog;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Jq;

internal class JqEngine
{
    private readonly ILogger logger;

    public JqEngine(ILogger logger)
    {
        this.logger = logger.ForContext<JqEngine>();
    }

    /// <summary>
    /// Executes a jq query against JSON input using libjq directly (libjq-1.dll), with no external process and no temporary files.
    /// </summary>
    public async Task<string> ExecuteJqQueryAsync(
        string query,
        string jsonInput,
        CancellationToken cancellationToken)
    {
        // The full input is logged at debug level, which can be large.
        logger.Debug("JqEngine jq query: {JqQuery}, json input: {JsonInput}", query, jsonInput);

        // Checked up front so a missing library gives a clear error instead of a
        // DllNotFoundException deep in the P/Invoke call.
        string nativeLibraryPath = Path.Combine(AppContext.BaseDirectory, "libjq-1.dll");

        if (!File.Exists(nativeLibraryPath))
        {
            throw new InvalidOperationException("libjq-1.dll not found at " + nativeLibraryPath);
        }

        // Off the caller's (possibly UI) thread so a long-running query can never freeze the shell.
        await TaskScheduler.Default;

        (string text, bool success) = LibJqNative.RunQuery(query, jsonInput, cancellationToken);

        if (!success)
        {
            // A failure from jq is raised as an exception carrying jq's own message.
            throw new InvalidOperationException(text);
        }

        return text;
    }
}
