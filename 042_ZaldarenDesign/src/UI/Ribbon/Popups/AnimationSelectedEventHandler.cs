/*
 * Handler signature for events that carry AnimationSelectedEventArgs.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public delegate void AnimationSelectedEventHandler(object sender, AnimationSelectedEventArgs e);
}
