/*
 * Reports a voice's name, its favorite flag, and whether that flag changed.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;


internal sealed record SetVoiceFavoriteToolResponse(string Name, bool IsFavorite, bool Changed);
