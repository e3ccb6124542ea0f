/*
 * Lists the two kinds of audio generation, Tts and Sfx, for tool arguments.
 */
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Args.AiAudio;

internal enum AiAudioGenerationType
{
    Tts,
    Sfx
}
