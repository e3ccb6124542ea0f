/*
 * Specializes the generic caption removal command for closed-captioned video and adds no behavior.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonAccessibilityRemoveVideoCaptionsCommand : RibbonAccessibilityRemoveCaptionsCommand<IClosedCaptionedVideo>
    {
        public RibbonAccessibilityRemoveVideoCaptionsCommand() { }
    }
}
