/*
 * Handler signature for events that carry GlowEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void GlowEventHandler(object sender, GlowEventArgs e);
}
