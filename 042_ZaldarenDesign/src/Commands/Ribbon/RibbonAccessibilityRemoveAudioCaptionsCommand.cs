/*
 * Specializes the generic caption removal command for closed-captioned audio and adds no behavior.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonAccessibilityRemoveAudioCaptionsCommand : RibbonAccessibilityRemoveCaptionsCommand<IClosedCaptionedAudio>
    {
        public RibbonAccessibilityRemoveAudioCaptionsCommand() { }
    }
}
