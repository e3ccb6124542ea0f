/*
 * Moves selected question bank questions up, supplying the grid list that the base command works
 * on.
 */
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing;

namespace ElbeLia.Commands;

public sealed class QBMoveQuestionsUpCommand : MoveQuestionsUpCommand
{
    /// <summary>
    /// The question bank slide dialog's grid takes precedence; the draw-from-bank panel is the
    /// fallback, and null results when neither instance exists.
    /// </summary>
    protected override GridList? GridList
    {
        get
        {
            if(QuestionBankSlideDialog.Instance is not null)
            {
                return QuestionBankSlideDialog.Instance.GridList;
            }
            else if(DrawFromBankPanel.Instance is not null)
            {
                return DrawFromBankPanel.Instance.GridList;
            }
            else
            {
                return null;
            }
        }
    }

    public QBMoveQuestionsUpCommand()
    {

    }
}
