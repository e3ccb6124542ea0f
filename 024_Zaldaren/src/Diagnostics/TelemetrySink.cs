/*
 * Forwards selected log events to an OTLP logs endpoint through a second, private Serilog logger.
 * Attach must run first: it builds that logger over an HTTP handler and stores it in one record
 * with the privacy and feature settings. Until then, Emit drops every event. Emit passes an event
 * on only when it carries a true forward flag, privacy is not opted out and the forwarding feature
 * is available. It then writes the limiter's trimmed result. Dispose disposes the stored logger.
 */
using System.Net;
using Zaldaren.Configuration;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Sinks.OpenTelemetry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Zaldaren.Diagnostics;

/// <summary>
/// Forwards marked log events to a Datadog-compatible OTLP endpoint.
/// </summary>
internal sealed class TelemetrySink : ILogEventSink, IDisposable
{
    /// <summary>
    /// Null until Attach runs; each Attach replaces the logger, privacy and feature service
    /// together as one record.
    /// </summary>
    private Exporter? exporter;

    /// <summary>
    /// Releases exporter resources during logging shutdown.
    /// </summary>
    public void Dispose() => exporter?.Logger.Dispose();

    /// <inheritdoc />
    public void Emit(LogEvent logEvent)
    {
        // Only a boolean scalar set to true passes; a missing property or the string "true" drops
        // the event.
        if (!IsMarked(logEvent))
        {
            return;
        }

        // Drops the event when nothing is attached or the user has opted out, and captures the
        // feature service for the next test.
        if (exporter is not { Privacy.OptedOut: false, FeatureService: var featureService })
        {
            return;
        }

        if (!featureService.IsAvailable(Features.TelemetryForwarding))
        {
            return;
        }

        try
        {
            // The exporter receives the limiter's result, not the incoming event.
            var limitedEvent = TelemetryPayloadLimiter.CreateLimitedEvent(logEvent);
            exporter.Logger.Write(limitedEvent);
        }
#pragma warning disable CA1031 // Logging must never throw into application code.
        catch
#pragma warning restore CA1031
        {
            // Shutdown races and exporter failures must not interfere with local logging.
        }
    }

    /// <summary>
    /// Disables redirects, so a redirect response is not followed to another host, then delegates
    /// to the handler overload.
    /// </summary>
    public void Attach(
        Uri logsEndpoint,
        IWebProxy? proxy,
        IReadOnlyDictionary<string, object> resourceAttributes,
        IPrivacySetting privacy,
        IFeatureService featureService) => Attach(
        logsEndpoint,
        new HttpClientHandler
        {
            Proxy = proxy,
            UseProxy = true,
            AllowAutoRedirect = false,
        },
        resourceAttributes,
        privacy,
        featureService);

    internal void Attach(
        Uri logsEndpoint,
        HttpMessageHandler transport,
        IReadOnlyDictionary<string, object> resourceAttributes,
        IPrivacySetting privacy,
        IFeatureService featureService)
    {
        _ = privacy ?? throw new ArgumentNullException(nameof(privacy));
        _ = featureService ?? throw new ArgumentNullException(nameof(featureService));

        var exportHandler = new TelemetryHttpHandler(privacy, featureService, transport, null);
        var exportLogger = new LoggerConfiguration()
            .MinimumLevel.Verbose()
            .WriteTo.OpenTelemetry(
                options =>
                {
                    // Clearing the shared endpoint leaves LogsEndpoint as the only target.
                    options.Endpoint = null;
                    options.LogsEndpoint = logsEndpoint.AbsoluteUri;
                    options.Protocol = OtlpProtocol.HttpProtobuf;
                    options.HttpMessageHandler = exportHandler;
                    // Export runs inside this scope so the exporter's own HTTP calls are kept out
                    // of instrumentation.
                    options.OnBeginSuppressInstrumentation = TelemetryExportScope.Begin;
                    options.IncludedData = IncludedData.TraceIdField
                        | IncludedData.SpanIdField
                        | IncludedData.TemplateBody;
                    options.ResourceAttributes = resourceAttributes.ToDictionary(attribute => attribute.Key, attribute => attribute.Value);
                    // Buffered events are sent after at most 2 seconds; a failing batch is retried
                    // for up to 30 seconds.
                    options.BatchingOptions.BufferingTimeLimit = TimeSpan.FromSeconds(2);
                    options.BatchingOptions.RetryTimeLimit = TimeSpan.FromSeconds(30);
                },
                true)
            .CreateLogger();

        // Assigned last, so Emit sees nothing until the logger is fully built.
        exporter = new Exporter(exportLogger, privacy, featureService);
    }

    /// <summary>
    /// Returns whether a log is marked for optional DDC forwarding.
    /// </summary>
    internal static bool IsMarked(LogEvent logEvent) =>
        logEvent.Properties.TryGetValue("datadog.forward", out var value)
            && value is ScalarValue { Value: bool forward }
            && forward;

    private sealed record Exporter(Logger Logger, IPrivacySetting Privacy, IFeatureService FeatureService);
}
