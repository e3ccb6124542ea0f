/*
 * Specializes the generic captions label command for closed-captioned video and adds no behavior
 * of its own.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAccessibilityVideoCaptionsLabelCommand : RibbonAccessibilityCaptionsLabelCommand<IClosedCaptionedVideo>
    {
        public RibbonAccessibilityVideoCaptionsLabelCommand() { }
    }
}
