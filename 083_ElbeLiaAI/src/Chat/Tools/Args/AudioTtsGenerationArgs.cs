/*
 * Holds the text-to-speech arguments; neither member is required, so a missing Text binds as null
 * and UseSlideNotes as false.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class AudioTtsGenerationArgs
{
    [Description("The text to be converted to speech.")]
    public string Text { get; set; }

    [Description("True if the user wants to use Slide Notes for TTS")]
    public bool UseSlideNotes { get; set; }
}
