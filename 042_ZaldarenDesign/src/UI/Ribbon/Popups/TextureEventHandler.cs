/*
 * Handler signature for events that carry TextureEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void TextureEventHandler(object sender, TextureEventArgs e);
}
