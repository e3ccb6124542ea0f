/*
 * Whether audio generation produces text-to-speech or sound effects.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudio.Args;

internal enum AiAudioGenerationType
{
    Tts,
    Sfx
}
