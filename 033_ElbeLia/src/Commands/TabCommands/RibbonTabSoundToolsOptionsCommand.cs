/*
 * Sound tools options tab that refreshes on current-slide change. It keeps the base visibility but
 * is always hidden in the question banks view.
 */
namespace ElbeLia.Commands.TabCommands;

using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabSoundToolsOptionsCommand : Zaldaren.Design.Commands.Ribbon.RibbonTabSoundToolsOptionsCommand
{
    public RibbonTabSoundToolsOptionsCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != Zaldaren.Design.UI.ViewType.QuestionBanks;
    }
}
