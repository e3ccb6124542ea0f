/*
 * Handler signature for events that carry PictureContrastEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void PictureContrastEventHandler(object sender, PictureContrastEventArgs e);
}
