/*
 * Handler signature for events that carry PictureBrightnessEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void PictureBrightnessEventHandler(object sender, PictureBrightnessEventArgs e);
}
