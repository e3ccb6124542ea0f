/*
 * Links the selected question grid item to the one below it, inside one undo group. The command is
 * enabled only when a grid list exists and its CanLinkSelectedItem allows the link.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Enums;

namespace ElbeLia.Ribbon.Popups
{
    public class LinkQuestionBelowCommand : LinkQuestionBaseCommand
    {
        public LinkQuestionBelowCommand()
        {
            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.ShapeSelectionChanged |
                     ProjectEvent.HistoryChanged;

            Image = SR.GetSharedImage("Quiz.linkdown16.png");
        }

        public override string Text => Resources.AndToQuestionBelow;

        public override string ToolTipTitle => Resources.LinkToQuestionBelow;

        protected override void OnExecute(params object[] values)
        {
            using (UndoManager.BeginUndoGrouping(Resources.ChangeLock))
            {
                // Passing below without the extra flag links to the adjacent item; the
                // bottom-of-group command also passes true.
                GridList?.LinkSelectedItem(GridListItemLinkType.below);
            }
        }

        protected override void OnUpdate()
        {
            Enabled = GridList != null && GridList.CanLinkSelectedItem(GridListItemLinkType.below);
            Visible = true;
        }
    }
}
