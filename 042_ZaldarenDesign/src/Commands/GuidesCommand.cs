/*
 * Opens the grid-and-guides dialog for the stage. If the dialog returns true, the stage's snap,
 * grid and guide settings are copied into the project inside one undo group, and the ribbon's
 * gridline and guide toggles are then refreshed. The command is always enabled but visible only
 * with a current slide and no selection.
 */
using Zaldaren.Design.UI;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public class GuidesCommand : BaseCommand
{
    internal GuidesCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;
    }

    public override string Text => Resources.GuidesCommandText;

    public override string ToolTipTitle => Resources.GuidesCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        // A false result skips both the project copy and the ribbon refresh.
        if (!GridAndGuides.Show(Stage))
        {
            return;
        }

        if (Project is not null)
        {
            using (UndoManager?.BeginUndoGrouping(Resources.GuidesCommandTransactionName))
            {
                Project.SnapObjectsToGrid = SlideView.Stage.SnapObjectsToGrid;
                Project.SnapObjectsToObjects = SlideView.Stage.SnapObjectsToObjects;
                Project.ShowGrid = SlideView.ShowGrid;
                Project.ShowGuides = SlideView.Stage.ShowGuides;
                Project.LockGuides = SlideView.Stage.LockGuides;
                // The cast to int drops any fraction, so a spacing of 12.7 is stored as 12.
                Project.GridSpacing = (int)SlideView.Stage.GridSpacing;
            }
        }

        // The toggles are refreshed even without a project, because these lines sit outside the
        // Project check.
        Command.GetCommand("RibbonShowGridlines")!.Update(null);
        Command.GetCommand("RibbonShowGuides")!.Update(null);
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = HasProject && ProjectProvider.CurrentSlide is not null &&
                  ProjectProvider.CurrentSlideBase.SelectedShapes.Count is 0;
    }
}
