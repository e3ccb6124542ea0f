/*
 * Arguments for a speech request; no property is marked required, so missing fields deserialize as
 * defaults.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ElbeLia.AI.Chat.Tools.AiAudio.Args;

internal sealed class GenerateAudioTtsToolArgs
{
    [Description("The text to be converted to speech.")]
    public string Text { get; set; }

    [Description("True if the user wants to use Slide Notes for TTS")]
    public bool UseSlideNotes { get; set; }
}
