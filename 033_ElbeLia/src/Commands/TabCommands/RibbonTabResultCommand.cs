/*
 * Contextual result tab at index 1002. It is shown only while the current slide's interaction is a
 * results interaction and the view is not the project view, which is exactly when the question tab
 * hides.
 */
using ElbeLia.Forms;
namespace ElbeLia.Commands.TabCommands;

using Zaldaren.Design.Publish;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Forms;
using Properties;
using Shapes.Interactions;

class RibbonTabResultCommand : RibbonTabBaseCommand, ISecondaryEditingContextCommand
{
    public RibbonTabResultCommand()
    {
        Visible = true;
        QuickAccessKey = "Q";
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => Resources.StarDesignStarLargeResult;

    public bool TabIsContextual => true;
    public int Index => 1002;

    public static IQuiz GetQuiz()
    {
        // Returns null unless the current interaction is a results interaction shape.
        return (RibbonTabQuestionCommand.GetInteraction() as IResultsInteractionShape)?.GetQuiz();
    }

    protected override void OnUpdate()
    {
        var interaction = RibbonTabQuestionCommand.GetInteraction();
        var visible = interaction is IResultsInteraction && View != Zaldaren.Design.UI.ViewType.Project;
        // As in the question tab, the main form hears of a change only when visibility flips.
        if (visible != Visible)
        {
            Visible = visible;
            ((exMainForm)MainForm).NotifyTabVisibilityChanged(true);
        }
    }
}
