/*
 * Home-text ribbon tab with key "H" that is visible only when a project is open and the view is
 * QuestionBank. Its visibility is re-evaluated on view or current-project changes.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;
using Zaldaren.Design.UI;

namespace ElbeLia.Commands;

public sealed class RibbonTabQuestionBanksCommand : RibbonTabBaseCommand
{
    internal RibbonTabQuestionBanksCommand()
    {
        QuickAccessKey = "H";
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
    }

    public override string Text => StorylineResources.Home;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = HasProject && View == ViewType.QuestionBank;
    }
}
