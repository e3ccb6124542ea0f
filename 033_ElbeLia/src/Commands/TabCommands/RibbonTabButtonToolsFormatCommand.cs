/*
 * Button tools format tab that is re-checked on current-slide change. It keeps the base visibility
 * except in the question banks view, where it is always hidden.
 */
namespace ElbeLia.Commands.TabCommands;

using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabButtonToolsFormatCommand : Zaldaren.Design.Commands.Ribbon.RibbonTabButtonToolsFormatCommand
{
    public RibbonTabButtonToolsFormatCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != Zaldaren.Design.UI.ViewType.QuestionBanks;
    }
}
