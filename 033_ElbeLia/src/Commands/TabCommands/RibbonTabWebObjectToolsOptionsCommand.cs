/*
 * Web object tools options tab that is re-checked on current-slide change. The base visibility
 * stands except in the question banks view, which hides the tab.
 */
namespace ElbeLia.Commands.TabCommands;

using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabWebObjectToolsOptionsCommand : Zaldaren.Design.Commands.Ribbon.RibbonTabWebObjectToolsOptionsCommand
{
    public RibbonTabWebObjectToolsOptionsCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != Zaldaren.Design.UI.ViewType.QuestionBanks;
    }
}
