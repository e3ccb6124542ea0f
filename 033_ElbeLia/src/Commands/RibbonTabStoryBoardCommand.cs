/*
 * Home-text ribbon tab with key "H" that is visible exactly when the view is StoryBoard. It
 * listens only to view changes and does not check HasProject.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;
using Zaldaren.Design.UI;

namespace ElbeLia.Commands;

public sealed class RibbonTabStoryBoardCommand : RibbonTabBaseCommand
{
    internal RibbonTabStoryBoardCommand()
    {
        QuickAccessKey = "H";
        Events = ProjectEvent.ViewChanged;
    }

    public override string Text => StorylineResources.Home;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = View == ViewType.StoryBoard;
    }
}
