/*
 * Ribbon sound-export command that runs the base update, then also hides itself when
 * TableCommandContext.CommonMenuItemsVisible is false.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Commands.TableCommands;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands;

[CommandAttribute("RibbonExportSound")]
public sealed class StorylineExportSoundCommand : RibbonExportSoundCommand
{
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible &= TableCommandContext.CommonMenuItemsVisible;
    }
}
