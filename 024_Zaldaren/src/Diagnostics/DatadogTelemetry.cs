namespace Zaldaren.Diagnostics;

/// <summary>
/// Marks a logger's events for the telemetry sink, which forwards only events whose
/// "datadog.forward" property is true.
/// </summary>
public static class DatadogTelemetry
{
    public static Serilog.ILogger ForDatadog(Serilog.ILogger logger) => logger.ForContext("datadog.forward", true);
}
