using Zaldaren.Design;
using Zaldaren.Design.Commands;
namespace ElbeLia.Commands;

public sealed class InsertScrollingPanelCommand : BaseCommand
{
    internal InsertScrollingPanelCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ScrollingPanelInsert);
        QuickAccessKey = "SP";
        Events = ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;
    }
    public override string Text => Properties.Resources.ScrollingPanel;

    public override string ToolTipTitle => Properties.Resources.ScrollingPanelToolTip;

    protected override void OnUpdate()
    {
        Visible = true;
        if (ProjectProvider.CurrentSlideBase is IShapeState)
        {
            Enabled = false;
            return;
        }

        Enabled = EditingSlide;
    }

    protected override void OnExecute(params object[] values)
    {
        if (Stage != null)
        {
            // The button acts as a toggle. A second press cancels the pending add.
            Checked = !Checked;

            if (Checked)
            {
                // Starts an interactive add on the stage. AddShape or CancelShape clears the
                // checked state afterwards.
                Stage.StartAdd(AddShape, CancelShape);
            }
            else
            {
                ((System.Windows.Forms.Control)Stage).BeginInvoke(new System.Action(() => Stage.CancelAdd()));
            }
        }
    }


    private void CancelShape(object sender, StageOperationCancelEventArgs e)
    {
        Checked = false;
    }

    private void AddShape(object sender, StageOperationEventArgs e)
    {
        ISlideBase slide = ProjectProvider.CurrentSlideBase;
        if (slide != null)
        {
            // The undo group is handed to the stage through the event args, so the placed panel is
            // recorded together with the collection change.
            e.UndoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.InsertScrollingPanel, null);
            e.UndoGroup.Add(slide.Shapes);
            e.Shape = ShapeFactory.Create<DragDropPanel>(ProjectProvider.CurrentSlideBase);
        }

        // Cleared on every add, even when there was no slide, so the toggle never stays pressed.
        Checked = false;
    }
}
