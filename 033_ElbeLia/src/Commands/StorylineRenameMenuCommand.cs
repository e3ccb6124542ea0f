/*
 * Rename menu command: base update first, then hidden if
 * TableCommandContext.CommonMenuItemsVisible is false.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Commands.TableCommands;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

[CommandAttribute("Rename")]
public sealed class StorylineRenameMenuCommand : RenameCommand
{
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible &= TableCommandContext.CommonMenuItemsVisible;
    }
}
