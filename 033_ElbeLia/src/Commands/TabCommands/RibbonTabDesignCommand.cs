/*
 * Design tab that refreshes on current-slide change and never shows in the question banks view,
 * even when the base would show it.
 */
namespace ElbeLia.Commands.TabCommands;

using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabDesignCommand : Zaldaren.Design.Commands.Ribbon.RibbonTabDesignCommand
{
    public RibbonTabDesignCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != Zaldaren.Design.UI.ViewType.QuestionBanks;
    }
}
