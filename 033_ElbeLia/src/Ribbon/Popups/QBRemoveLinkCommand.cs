/*
 * A question-bank variant of the remove-link command. It acts on the QuestionBankSlideDialog grid
 * when that dialog is open and otherwise on the draw-from-bank panel's grid, then refreshes the
 * grid after the base execution.
 */
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class QBRemoveLinkCommand : RemoveLinkCommand
    {
        protected override GridList GridList
        {
            get
            {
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
            // The update follows the base execution so the removed link is reflected in the grid.
            GridList.UpdateGrid();
        }
    }
}
