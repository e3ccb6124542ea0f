/*
 * Holds a required mode id, fixed at creation, and an optional user prompt that can be changed
 * later.
 */
namespace ElbeLia.AI.Chat;

internal sealed class PendingModeSwitchOffer
{
    public required string ModeId { get; init; }

    public string? OriginalUserPrompt { get; set; }
}
