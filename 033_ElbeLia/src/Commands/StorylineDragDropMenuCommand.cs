/*
 * Drag-drop menu command: after the base update, &= can only hide the item, never show one the
 * base hid.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Commands.TableCommands;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

[CommandAttribute("DragDropMenu")]
public sealed class StorylineDragDropMenuCommand : DragDropMenuCommand
{
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible &= TableCommandContext.CommonMenuItemsVisible;
    }
}
