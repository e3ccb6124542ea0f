/*
 * Handler signature for events that carry PictureRecolorEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void PictureRecolorEventHandler(object sender, PictureRecolorEventArgs e);
}
