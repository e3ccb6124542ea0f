/*
 * Describes a slide or layer, with its root slide id and optional notes.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudio;

internal sealed record SlideTextSlideInfo(
    string Id,
    string RootSlideId,
    string DisplayName,
    bool IsLayer,
    string? Notes);
