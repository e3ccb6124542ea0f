/*
 * Handler signature for events that carry TransitionSelectedEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public delegate void TransitionSelectedEventHandler(object sender, TransitionSelectedEventArgs e);
}
