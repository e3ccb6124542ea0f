/*
 * Handler signature for events that carry ThemeFontsEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void ThemeFontsEventHandler(object sender, ThemeFontsEventArgs e);
}
