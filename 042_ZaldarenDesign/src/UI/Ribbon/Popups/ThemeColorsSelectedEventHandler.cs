/*
 * Handler signature for events that carry ThemeColorsSelectedEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void ThemeColorsSelectedEventHandler(object sender, ThemeColorsSelectedEventArgs e);
}
