/*
 * Handler signature for events that carry ShadowEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void ShadowEventHandler(object sender, ShadowEventArgs e);
}
