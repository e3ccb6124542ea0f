/*
 * Whether AI audio is inserted as new or replaces existing audio.
 */
namespace Zaldaren.Design.Ai.Audio;

public enum AiAudioResultType
{
    InsertNew,
    ReplaceExisting
}
