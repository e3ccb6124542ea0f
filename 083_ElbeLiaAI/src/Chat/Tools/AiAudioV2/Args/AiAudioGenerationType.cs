/*
 * Whether V2 audio generation produces text-to-speech or sound effects.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Args;

internal enum AiAudioGenerationType
{
    Tts,
    Sfx
}
