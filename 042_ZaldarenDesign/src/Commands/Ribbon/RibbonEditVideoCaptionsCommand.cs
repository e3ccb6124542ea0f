/*
 * Video variant of the caption editing command, which fixes the generic media type to
 * closed-captioned video and the media type to Video.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
  using System.Windows.Forms;

  public sealed class RibbonEditVideoCaptionsCommand : RibbonEditCaptionsCommand<IClosedCaptionedVideo>
  {
    protected override Zaldaren.ClosedCaptions.MediaType MediaType
    {
      get
      {
        return Zaldaren.ClosedCaptions.MediaType.Video;
      }
    }

    public RibbonEditVideoCaptionsCommand()
    { 
    }
  }
}
