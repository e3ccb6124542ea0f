/*
 * Immutable upload options whose record value equality lets a provider detect real changes.
 */
namespace Zaldaren.WatchdogClient;

public sealed record WatchdogUploadSettings
{
    public bool UseStage { get; init; }

    public bool IsEnabled { get; init; } = true;
}
