/*
 * Question tab shown while the current slide has an interaction that is not a results interaction,
 * outside the project view. In the question banks view it is non-contextual at index -1 with the
 * question tab label; elsewhere it is contextual at 1001.
 */
using ElbeLia.Forms;
using Zaldaren.Design;
namespace ElbeLia.Commands.TabCommands;

using ElbeLia.Slides;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Forms;
using Properties;
using Shapes;
using Shapes.Interactions;

sealed class RibbonTabQuestionCommand : RibbonTabBaseCommand, ISecondaryEditingContextCommand
{
    public override string Text => View == Zaldaren.Design.UI.ViewType.QuestionBanks ? Resources.QuestionTab : Resources.StarDesignStarLarge;

    public RibbonTabQuestionCommand()
    {
        Visible = true;
        QuickAccessKey = "Q";
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentSlideChanged;
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        var interaction = GetInteraction();
        var visible = interaction != null && !(interaction is IResultsInteraction) && View != Zaldaren.Design.UI.ViewType.Project;
        // The main form is told only when visibility flips, so repeated updates with an unchanged
        // result cause no tab refresh.
        if (visible != Visible) {
            Visible = visible;
            ((exMainForm)MainForm).NotifyTabVisibilityChanged(true);
        }
    }

    public static IInteractionBaseShape GetInteraction()
    {
        // Returns null when there is no current slide or the slide is not a storyline slide. The
        // result tab reuses this lookup.
        return (ProjectProvider.CurrentSlide as IStorylineSlideBase)?.GetInteraction();
    }

    public bool TabIsContextual => View != Zaldaren.Design.UI.ViewType.QuestionBanks;
    public int Index => View == Zaldaren.Design.UI.ViewType.QuestionBanks ? -1 : 1001;
}
