using System;

namespace Zaldaren.Watchdog;

internal sealed record WatchdogUploadContext
{
    /// <summary>
    /// The crash-dump service named by the ZALDAREN_CRASH_DUMP_SERVICE setting (an address such as
    /// http://127.0.0.1:8080/ of a stand-in on this machine), or null for the built-in services.
    /// </summary>
    internal static readonly Uri? ServiceSetting =
        Uri.TryCreate(Environment.GetEnvironmentVariable("ZALDAREN_CRASH_DUMP_SERVICE"), UriKind.Absolute, out var service)
            ? service
            : null;

    // Keep these as ready URI values so no code path repeats string concatenation.
    private static readonly Uri StageEndpoint = ServiceSetting is null
        ? new("https://api-stage.crashreports.example/crash-dumps/dumps")
        : new(ServiceSetting, "crash-dumps/dumps");
    private static readonly Uri ProductionEndpoint = ServiceSetting is null
        ? new("https://api.crashreports.example/crash-dumps/dumps")
        : new(ServiceSetting, "crash-dumps/dumps");

    /// <summary>
    /// When upload is disabled there is no endpoint, whatever UseStage says.
    /// </summary>
    public Uri? Endpoint => !IsEnabled
        ? null
        : UseStage ? StageEndpoint : ProductionEndpoint;

    public bool UseStage { get; init; }

    /// <summary>
    /// Upload is on by default until a context sets crash-dump-upload-enabled.
    /// </summary>
    public bool IsEnabled { get; init; } = true;

    public string? InstallationId { get; init; }
}
