/*
 * Bring forward/front menu command that keeps the base update, then hides the item when
 * TableCommandContext.CommonMenuItemsVisible is false.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Commands.TableCommands;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

[CommandAttribute("BringForwardOrFront")]
public sealed class StorylineBringForwardOrFrontMenuCommand : BringForwardOrFrontCommand
{
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible &= TableCommandContext.CommonMenuItemsVisible;
    }
}
