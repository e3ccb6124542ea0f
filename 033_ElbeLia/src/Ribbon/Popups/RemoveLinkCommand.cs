/*
 * Command that removes the link from the selected grid-list item by linking it with type none, as
 * a single undo step.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups;

public class RemoveLinkCommand : LinkQuestionBaseCommand
{
    public RemoveLinkCommand()
    {
        Events = ProjectEvent.ShapeSelectionChanged;
        this.Image = StockResources.GetSharedImage(StockImages.Eraser);
    }

    public override string Text
    {
        get { return Properties.Resources.AndRemoveLock; }
    }

    public override string ToolTipTitle
    {
        get { return Properties.Resources.RemoveAllLocks; }
    }

    protected override void OnExecute(params object[] values)
    {
        // The undo group makes the change undo as one step. When GridList is null the group still
        // opens, but nothing changes.
        using (UndoManager.BeginUndoGrouping(Properties.Resources.ChangeLock, null))
        {
            GridList?.LinkSelectedItem(Zaldaren.Enums.GridListItemLinkType.none);
        }
    }

    protected override void OnUpdate()
    {
        // Enabled only when a grid list exists and accepts the none link for its selection; the
        // command is shown in both cases.
        Enabled = GridList != null && GridList.CanLinkSelectedItem(Zaldaren.Enums.GridListItemLinkType.none);
        Visible = true;
    }
}
