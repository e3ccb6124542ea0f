/*
 * Handler signature for events that carry QuickStyleEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void QuickStyleEventHandler(object sender, QuickStyleEventArgs e);
}
