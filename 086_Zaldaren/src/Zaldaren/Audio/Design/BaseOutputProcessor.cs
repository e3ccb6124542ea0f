/*
 * Supplies the stdout and stderr callbacks for an FFmpeg run. Both are empty here, so process
 * output is ignored unless a subclass overrides them.
 */
using Zaldaren.Diagnostics;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Audio.Design;

/// <summary>
/// Summary description for BaseOutputProcessor.
/// </summary>
internal class BaseOutputProcessor
{
    public virtual void OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
    }

    public virtual void ErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
    }

    /// <summary>
    /// Under DEBUG only, this logs non-null lines when trace logging is enabled.
    /// </summary>
    [Conditional("DEBUG")]
    private static void PrintOutput(DataReceivedEventArgs e, string outputStream)
    {
        if (e.Data != null && Loggers.Audio.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Trace))
        {
            Loggers.Audio.LogTrace("Audio process {OutputStream}: {ProcessOutput}", outputStream, e.Data);
        }
    }
}
