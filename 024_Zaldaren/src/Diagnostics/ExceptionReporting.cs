using System;
using Serilog.Events;

namespace Zaldaren.Diagnostics;

/// <summary>
/// Logs an exception as a report: an error event carrying the report marker, which the exception
/// reporting sink sends on to the error reporter.
/// </summary>
public static class ExceptionReporting
{
    private const string ReportProperty = "exception.report";

    public static void ReportException(Serilog.ILogger logger, Exception exception, string messageTemplate, params object?[] propertyValues)
    {
        logger.ForContext(ReportProperty, true).Error(exception, messageTemplate, propertyValues);
    }

    /// <summary>
    /// Whether the event is a report: it carries an exception and the report marker.
    /// </summary>
    public static bool IsReport(LogEvent logEvent) =>
        logEvent.Exception is not null
            && logEvent.Properties.TryGetValue(ReportProperty, out var value)
            && value is ScalarValue { Value: true };
}
