/*
 * A menu item for one sound volume, labelled with the volume's localized description, that reports
 * activation to its owning popup.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Commands;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class SoundVolumeMenuItem : RibbonMenuItem
{
    private readonly SoundVolume volume;
    private readonly SoundVolumeRibbonPopup popup;

    public SoundVolume Volume => volume;
    public SoundVolumeRibbonPopup Popup => popup;

    protected override bool OnActivate(ActivateEventArgs e)
    {
        // The popup raises its selection event before base activation runs.
        popup.NotifySoundVolumeSelected(volume);
        return base.OnActivate(e);
    }

    public SoundVolumeMenuItem(SoundVolumeRibbonPopup popup, SoundVolume volume)
    {
        this.popup = popup;
        this.volume = volume;
        Text = CommonUtils.GetLocalizedDescription(volume);
    }
}
