/*
 * Animations tab that is re-evaluated on each current-slide change. The base decides visibility
 * first, and then the question banks view forces the tab hidden.
 */
namespace ElbeLia.Commands.TabCommands;

using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabAnimationsCommand : Zaldaren.Design.Commands.Ribbon.RibbonTabAnimationsCommand
{
    public RibbonTabAnimationsCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = Visible && View != Zaldaren.Design.UI.ViewType.QuestionBanks;
    }
}
