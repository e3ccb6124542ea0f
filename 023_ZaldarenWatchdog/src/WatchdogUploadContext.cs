using System;

namespace Zaldaren.Watchdog;

internal sealed record WatchdogUploadContext
{
    // Keep these as ready URI values so no code path repeats string concatenation.
    private static readonly Uri StageEndpoint = new("https://api-stage.crashreports.example/crash-dumps/dumps");
    private static readonly Uri ProductionEndpoint = new("https://api.crashreports.example/crash-dumps/dumps");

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
