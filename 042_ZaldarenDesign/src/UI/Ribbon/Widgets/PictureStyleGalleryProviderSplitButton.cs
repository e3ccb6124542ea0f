/*
 * Handler signature for events that carry PictureStyleSelectedEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public delegate void PictureStyleSelectedEventHandler(object sender, PictureStyleSelectedEventArgs e);
}
