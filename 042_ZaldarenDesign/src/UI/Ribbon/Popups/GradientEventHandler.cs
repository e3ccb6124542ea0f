/*
 * Handler signature for events that carry GradientEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void GradientEventHandler(object sender, GradientEventArgs e);
}
