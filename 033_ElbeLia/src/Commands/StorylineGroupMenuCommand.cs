/*
 * Group menu command whose visibility is the base result AND
 * TableCommandContext.CommonMenuItemsVisible; enabling is left to the base.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Commands.TableCommands;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

[CommandAttribute("GroupMenu")]
public sealed class StorylineGroupMenuCommand : GroupMenuCommand
{
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible &= TableCommandContext.CommonMenuItemsVisible;
    }
}
