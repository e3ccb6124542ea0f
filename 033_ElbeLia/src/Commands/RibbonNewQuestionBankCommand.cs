/*
 * Opens the new question bank form with the question banks page shown. OnUpdate is empty, so
 * Enabled and Visible keep whatever values they already hold, and the tooltip title is empty.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using RibbonClasses = Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Forms.QuestionBanks;

namespace ElbeLia.Commands;

public sealed class RibbonNewQuestionBankCommand : BaseCommand
{
    private RibbonNewQuestionBankCommand()
    {
    }

    public override string Text => ElbeLia.Properties.Resources.AndCreateQuestionBankDotDotDot;

    public override string ToolTipTitle => string.Empty;

    protected override void OnUpdate()
    { 
    }

    protected override void OnExecute(params object[] values)
    {
        NewQuestionBankForm.ShowNewQuestionBankForm(showQuestionBanksPage: true);
    }
}
