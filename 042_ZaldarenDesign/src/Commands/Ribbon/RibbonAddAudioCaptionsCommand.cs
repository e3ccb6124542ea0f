/*
 * Specializes the add-captions command for audio by reporting MediaType.Audio to the generic base.
 */
using Zaldaren.ClosedCaptions;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAddAudioCaptionsCommand : RibbonAddCaptionsCommand<IClosedCaptionedAudio>
    {
        protected override MediaType MediaType => MediaType.Audio;

        public RibbonAddAudioCaptionsCommand() { }
    }
}
