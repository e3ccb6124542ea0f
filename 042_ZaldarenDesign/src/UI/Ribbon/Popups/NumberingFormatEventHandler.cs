/*
 * Handler signature for events that carry NumberingFormatEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void NumberingFormatEventHandler(object sender, NumberingFormatEventArgs e);
}
