/*
 * Handler signature for events that carry SoftEdgeEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void SoftEdgeEventHandler(object sender, SoftEdgeEventArgs e);
}
