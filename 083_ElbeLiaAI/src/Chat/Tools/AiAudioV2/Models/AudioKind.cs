/*
 * Audio kinds: AI speech or effects, legacy TTS, plain audio, or empty.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

internal enum AudioKind
{
    AiTts,
    AiSfx,
    LegacyTts,
    Audio,
    Empty
}
