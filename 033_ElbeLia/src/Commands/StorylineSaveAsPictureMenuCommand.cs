/*
 * Save-as-picture menu command: after the base update, &= can only hide the item, never reveal a
 * hidden one.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Commands.TableCommands;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

[CommandAttribute("SaveAsPicture")]
public sealed class StorylineSaveAsPictureMenuCommand : SaveAsPictureCommand
{
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible &= TableCommandContext.CommonMenuItemsVisible;
    }
}
