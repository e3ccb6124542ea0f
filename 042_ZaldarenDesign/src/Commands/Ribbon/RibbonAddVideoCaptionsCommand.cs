/*
 * Specializes the add-captions command for video by reporting MediaType.Video to the generic base.
 */
using Zaldaren.ClosedCaptions;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAddVideoCaptionsCommand : RibbonAddCaptionsCommand<IClosedCaptionedVideo>
    {
        protected override MediaType MediaType => MediaType.Video;

        public RibbonAddVideoCaptionsCommand() { }
    }
}
