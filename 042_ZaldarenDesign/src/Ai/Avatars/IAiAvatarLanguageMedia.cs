/*
 * One language's AI avatar media: audio, video, iteration count and generation job identifiers,
 * all settable, unlike the init-only audio types.
 */
using System;

namespace Zaldaren.Design.Ai.Avatars;

public interface IAiAvatarLanguageMedia
{
    IAiAvatarAudioMedia Audio { get; set; }
    IAiAvatarVideoMedia Video { get; set; }
    int IterationCount { get; set; }
    Guid GenerationJobId { get; set; }
    string AiConnectJobId { get; set; }
    string GenerationRequestId { get; set; }
}
