using System.Diagnostics;
using Serilog;

namespace Zaldaren.ThreeSixty.Remoting.Server.Json;

/// <summary>Writes a JSON-RPC connection's trace output to the service's log.</summary>
internal sealed class LoggerTraceListener : TraceListener
{
    private readonly ILogger logger;

    public LoggerTraceListener(ILogger logger)
    {
        this.logger = logger;
    }

    public override void Write(string message) => logger.Debug("{JsonRpcTrace}", message);

    public override void WriteLine(string message) => logger.Debug("{JsonRpcTrace}", message);
}
