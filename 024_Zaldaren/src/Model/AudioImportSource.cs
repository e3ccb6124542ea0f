/*
 * Ten audio source kinds. None is 0 and therefore the default, and Unknown is 9.
 */
namespace Zaldaren.Model;

public enum AudioImportSource
{
    None,
    Ai,
    Editor,
    File,
    FormView,
    Import,
    Recording,
    TextToSpeech,
    VideoOrAudio,
    Unknown
}
