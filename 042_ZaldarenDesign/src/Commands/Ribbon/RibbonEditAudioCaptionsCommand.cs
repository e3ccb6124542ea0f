/*
 * Audio variant of the caption editing command, which fixes the generic media type to
 * closed-captioned audio and the media type to Audio.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
  using System.Windows.Forms;

  public sealed class RibbonEditAudioCaptionsCommand : RibbonEditCaptionsCommand<IClosedCaptionedAudio>
  {
    protected override Zaldaren.ClosedCaptions.MediaType MediaType
    {
      get
      {
        return Zaldaren.ClosedCaptions.MediaType.Audio;
      }
    }

    public RibbonEditAudioCaptionsCommand()
    {
    }
  }
}
