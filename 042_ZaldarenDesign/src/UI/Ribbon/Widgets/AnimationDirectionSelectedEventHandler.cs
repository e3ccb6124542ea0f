/*
 * Handler signature for events that carry AnimationDirectionSelectedEventArgs.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public delegate void AnimationDirectionSelectedEventHandler(object sender, AnimationDirectionSelectedEventArgs e);
}
