/*
 * A menu item bound to one sound volume level: it shows the level's localized description, and
 * activating it writes the level to the context's MarkerSoundVolume before the base handling runs.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren;

namespace ElbeLia.Ribbon.Popups;

public sealed class MarkerSoundVolumeMenuItem : RibbonMenuItem
{
  private readonly SoundVolume volume;

  public SoundVolume Volume
  {
    get { return volume; }
  }

  protected override bool OnActivate(ActivateEventArgs e)
  {
    exFormatterContext.MarkerSoundVolume = volume;
    return base.OnActivate(e);
  }

  public MarkerSoundVolumeMenuItem(SoundVolume volume)
  {
    this.volume = volume;
    Text = CommonUtils.GetLocalizedDescription(volume);
  }
}
