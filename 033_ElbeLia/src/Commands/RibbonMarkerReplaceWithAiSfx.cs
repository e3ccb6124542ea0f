/*
 * Replace variant of the marker AI sound-effect command; it opens the AI audio dialog in Edit
 * mode.
 */
using Zaldaren.Design.Ai.Audio;

namespace ElbeLia.Commands
{
    internal sealed class RibbonMarkerReplaceWithAiSfx : RibbonMarkerInsertAiSfx
    {
        protected override AiAudioDialogLaunchMode DialogLaunchMode => AiAudioDialogLaunchMode.Edit;
    }
}
