/*
 * Links a question above within a question bank. It uses the QuestionBankSlideDialog grid when
 * that dialog exists and otherwise the draw-from-bank panel's grid, and it redraws the grid after
 * the base command runs.
 */
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class QBLinkQuestionAboveCommand : LinkQuestionAboveCommand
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
            // GridList is read again here, after the base execution, so the refresh hits whichever
            // grid is current at that moment.
            GridList.UpdateGrid();
        }
    }
}
