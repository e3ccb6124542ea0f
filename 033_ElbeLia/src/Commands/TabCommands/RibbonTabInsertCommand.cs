/*
 * Insert tab that refreshes on current-slide change. Unlike the other tool tabs it is hidden in
 * both the question banks view and the question break view.
 */
namespace ElbeLia.Commands.TabCommands;

using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabInsertCommand : Zaldaren.Design.Commands.Ribbon.RibbonTabInsertCommand
{
    public RibbonTabInsertCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != Zaldaren.Design.UI.ViewType.QuestionBanks && View != Zaldaren.Design.UI.ViewType.QuestionBreak;
    }
}
