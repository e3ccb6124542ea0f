/*
 * Handler signature for events that carry ThemeColorContextEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void ThemeColorContextEventHandler(object sender, ThemeColorContextEventArgs e);
}
