/*
 * Links the selected question grid item to the bottom of its group, inside one undo group. The
 * command is enabled only when exactly one real item is selected, and it refreshes on shape
 * selection and history changes.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Enums;

namespace ElbeLia.Ribbon.Popups
{
    public class LinkBottomGroupCommand : LinkQuestionBaseCommand
    {
        public LinkBottomGroupCommand()
        {
            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.ShapeSelectionChanged | 
                     ProjectEvent.HistoryChanged;

            Image = SR.GetSharedImage("Quiz.linkdown16.png");
        }

        public override string Text => Resources.AndToBottomOfGroup;

        public override string ToolTipTitle => Resources.LinkQuestionToBottomOfGroup;

        protected override void OnExecute(params object[] values)
        {
            using (UndoManager.BeginUndoGrouping(Resources.ChangeLock))
            {
                // Passing true with below is what sets this apart from the link-below command,
                // which passes below alone.
                GridList?.LinkSelectedItem(GridListItemLinkType.below, true);
            }
        }

        protected override void OnUpdate()
        {
            // Enabled needs a selected item that is not an EmptyDisplayItem and a selection count
            // of exactly one. When there is no grid list, the first test is false, so the later
            // GridList reads are never reached.
            Enabled = GridList?.SelectedItem != null &&
                      !(GridList.SelectedItem is ElbeLia.UI.Quiz.EmptyDisplayItem)
                      && GridList.SelectedItems.Count == 1;

            Visible = true;
        }
    }
}
