/*
 * Handler signature for events that carry ThemeSelectedEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public delegate void ThemeSelectedEventHandler(object sender, ThemeSelectedEventArgs e);
}
