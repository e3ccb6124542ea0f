namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

/// <summary>
/// Lightweight description of a slide/layer.
/// </summary>
/// <param name="Id">Native slide/layer id (as string for easy keying).</param>
/// <param name="RootSlideId">
/// Id of the slide this item ultimately renders from. For <see cref="IsLayer"/> entries
/// this is the owning slide's id; for real slides it's the same as <see cref="Id"/>.
/// </param>
/// <param name="DisplayName">Slide name.</param>
/// <param name="IsLayer">True when the entry is a layer.</param>
/// <param name="Notes">Speaker notes.</param>
internal sealed record SlideTextSlideInfo(
    string Id,
    string RootSlideId,
    string DisplayName,
    bool IsLayer,
    string Notes);
