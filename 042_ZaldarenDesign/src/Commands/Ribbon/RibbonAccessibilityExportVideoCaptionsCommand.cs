/*
 * Specializes the generic caption export command for closed-captioned video and adds no behavior
 * of its own.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonAccessibilityExportVideoCaptionsCommand : RibbonAccessibilityExportCaptionsCommand<IClosedCaptionedVideo>
    {
        public RibbonAccessibilityExportVideoCaptionsCommand() { }
    }
}
