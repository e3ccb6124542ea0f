/*
 * Specializes the generic captions file command for closed-captioned video; the constructor only
 * calls the base constructor.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAccessibilityVideoCaptionsFileCommand : RibbonAccessibilityCaptionsFileCommand<IClosedCaptionedVideo>
    {
        public RibbonAccessibilityVideoCaptionsFileCommand()
            : base()
        {
        }
    }
}
