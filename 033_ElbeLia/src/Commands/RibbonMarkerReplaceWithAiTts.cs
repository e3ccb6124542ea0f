/*
 * Replace variant of the marker AI text-to-speech command; it opens the AI audio dialog in Edit
 * mode.
 */
using Zaldaren.Design.Ai.Audio;

namespace ElbeLia.Commands
{
    internal sealed class RibbonMarkerReplaceWithAiTts : RibbonMarkerInsertAiTts
    {
        protected override AiAudioDialogLaunchMode DialogLaunchMode => AiAudioDialogLaunchMode.Edit;
    }
}
