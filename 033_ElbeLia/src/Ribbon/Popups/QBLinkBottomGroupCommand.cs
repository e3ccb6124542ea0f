/*
 * A question-bank variant of the link-bottom-group command. It works on the grid list of the open
 * QuestionBankSlideDialog, or, if there is none, on the draw-from-bank panel's grid list. After
 * each execution it refreshes that grid.
 */
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class QBLinkBottomGroupCommand : LinkBottomGroupCommand
    {
        protected override GridList GridList
        {
            get
            {
                // The dialog takes precedence; the panel is used only when no dialog instance
                // exists.
                if (QuestionBankSlideDialog.Instance != null)
                {
                    return QuestionBankSlideDialog.Instance.GridList;
                }
                return ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing.DrawFromBankPanel.Instance?.GridList;
            }
        }

        protected override void OnExecuted(params object[] values)
        {
            base.OnExecuted(values);
            GridList.UpdateGrid();
        }
    }
}
