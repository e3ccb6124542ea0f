namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

/// <summary>
/// One voice recently used in the current project.
/// </summary>
internal sealed record LatestProjectVoiceModel(string VoiceId, string Name, string PublicVoiceId, bool IsAvailable);
