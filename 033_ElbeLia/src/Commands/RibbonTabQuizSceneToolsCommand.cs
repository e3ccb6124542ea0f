/*
 * Ribbon tab command with quick access key "QS" and text from the QuizScene resource. It
 * subscribes to view and current-project change events, and its visibility is left to the base
 * class.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using StorylineResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonTabQuizSceneToolsCommand : RibbonTabBaseCommand
{
    internal RibbonTabQuizSceneToolsCommand()
    {
        QuickAccessKey = "QS";
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
    }

    public override string Text
    {
        get { return StorylineResources.QuizScene; }
    }
}
