/*
 * Character tools format tab that refreshes on current-slide change. It narrows the base
 * visibility so the tab never appears in the question banks view.
 */
namespace ElbeLia.Commands.TabCommands;

using Zaldaren.Design.Characters.Commands;
using Zaldaren.Design.Commands;

public sealed class RibbonTabCharacterToolsFormatCommand : Zaldaren.Design.Characters.Commands.RibbonTabCharacterToolsFormatCommand
{
    public RibbonTabCharacterToolsFormatCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != Zaldaren.Design.UI.ViewType.QuestionBanks;
    }
}
