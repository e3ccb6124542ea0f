/*
 * Links the selected question grid item to the item above it, inside one undo group. The grid list
 * itself decides, through CanLinkSelectedItem, whether the command is enabled.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Enums;

namespace ElbeLia.Ribbon.Popups
{
    public class LinkQuestionAboveCommand : LinkQuestionBaseCommand
    {
        public LinkQuestionAboveCommand()
        {
            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged;

            Image = SR.GetSharedImage("Quiz.linkup16.png");
        }

        public override string Text => Resources.AndToQuestionAbove;

        public override string ToolTipTitle => Resources.LinkToQuestionAbove;

        protected override void OnExecute(params object[] values)
        {
            GetSelectedData();

            using (UndoManager.BeginUndoGrouping(Resources.ChangeLock))
            {
                // Passing above alone links to the adjacent item; the top-of-group command passes
                // true as well.
                GridList?.LinkSelectedItem(GridListItemLinkType.above);
            }
        }

        protected override void OnUpdate()
        {
            // With no grid list open the command is disabled, and Visible is set true in every
            // case.
            Enabled = GridList != null && GridList.CanLinkSelectedItem(GridListItemLinkType.above);
            Visible = true;
        }
    }
}
