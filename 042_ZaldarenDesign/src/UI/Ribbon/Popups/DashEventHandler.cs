/*
 * Handler signature for events that carry DashEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void DashEventHandler(object sender, DashEventArgs e);
}
