/*
 * Handler signature for events that carry SoundVolumeEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void SoundVolumeEventHandler(object sender, SoundVolumeEventArgs e);
}
