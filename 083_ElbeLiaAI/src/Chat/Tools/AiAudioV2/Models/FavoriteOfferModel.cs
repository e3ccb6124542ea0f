namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

/// <summary>
/// One offer to keep a voice, in the agent's own language.
/// </summary>
internal sealed record FavoriteOfferModel(string VoiceId, string VoiceName);
