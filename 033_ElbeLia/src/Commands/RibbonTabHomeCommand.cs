/*
 * Home ribbon tab that updates on view or current-project changes. It is shown only while a
 * project is open and the view is none of the five excluded view types.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonTabHomeCommand : RibbonTabBaseCommand
{
    internal RibbonTabHomeCommand()
    {
        QuickAccessKey = "H";
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
    }

    public override string Text => StorylineResources.Home;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Example: with a project open and View set to QuestionBank, this tab is hidden while
        // RibbonTabQuestionBanksCommand, which has the same text and key "H", becomes visible.
        Visible = HasProject &&
                  View != Zaldaren.Design.UI.ViewType.StoryBoard &&
                  View != Zaldaren.Design.UI.ViewType.QuestionBank &&
                  View != Zaldaren.Design.UI.ViewType.Resource &&
                  View != Zaldaren.Design.UI.ViewType.ResourceGallery &&
                  View != Zaldaren.Design.UI.ViewType.Menu;
    }
}
