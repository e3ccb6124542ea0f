/*
 * Video counterpart of the context-menu AI caption generator; it differs from the audio one only
 * in MediaType.
 */
using Zaldaren.ClosedCaptions;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonContextMenuGenerateVideoAiCaptionsCommand : RibbonContextMenuGenerateAiCaptionsCommand<IClosedCaptionedVideo>
    {
        protected override MediaType MediaType => MediaType.Video;
    }
}
