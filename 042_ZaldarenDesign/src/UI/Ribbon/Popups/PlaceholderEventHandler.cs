/*
 * Handler signature for events that carry PlaceholderEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void PlaceholderEventHandler(object sender, PlaceholderEventArgs e);
}
