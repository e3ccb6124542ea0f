/*
 * Handler signature for events that carry BackgroundStyleEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void BackgroundStyleEventHandler(object sender, BackgroundStyleEventArgs e);
}
