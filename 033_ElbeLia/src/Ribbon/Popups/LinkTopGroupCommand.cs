/*
 * Links the selected question grid item to the top of its group, inside one undo group. The
 * command is enabled only when exactly one selected item exists and it is not an EmptyDisplayItem.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Enums;

namespace ElbeLia.Ribbon.Popups
{
    public class LinkTopGroupCommand : LinkQuestionBaseCommand
    {
        public LinkTopGroupCommand()
        {
            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.ShapeSelectionChanged |
                     ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;

            Image = SR.GetSharedImage("Quiz.linkup16.png");
        }

        public override string Text => Resources.AndToTopOfGroup;

        public override string ToolTipTitle => Resources.LinkQuestionToTopOfGroup;

        protected override void OnExecute(params object[] values)
        {
            using (UndoManager.BeginUndoGrouping(Resources.ChangeLock))
            {
                // Passing above with true picks the top-of-group link; the link-above command
                // passes above alone.
                GridList?.LinkSelectedItem(GridListItemLinkType.above, true);
            }
        }

        protected override void OnUpdate()
        {
            // Unlike the adjacent-link commands, this check does not ask the grid list whether the
            // link is possible; it only requires one real selected item.
            Enabled = GridList?.SelectedItem != null &&
                      !(GridList.SelectedItem is ElbeLia.UI.Quiz.EmptyDisplayItem)
                      && GridList.SelectedItems.Count == 1;

            Visible = true;
        }
    }
}
