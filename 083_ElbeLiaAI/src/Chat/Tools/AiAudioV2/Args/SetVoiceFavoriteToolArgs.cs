/*
 * Carries the voice id and desired favorite state for adding or removing one favorite voice.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Args;

internal sealed class SetVoiceFavoriteToolArgs
{
    [Description(
        "The Id of a voice from GetVoicesV2Tool, or the PublicVoiceId of a voice from " +
        "SearchCommunityVoicesTool.")]
    [JsonRequired]
    public string? VoiceId { get; set; }

    /// <summary>
    /// Required so a missing value fails instead of becoming false and removing the favorite.
    /// </summary>
    [Description("True to add the voice to the user's favorites, false to remove it.")]
    [JsonRequired]
    public bool IsFavorite { get; set; }
}
