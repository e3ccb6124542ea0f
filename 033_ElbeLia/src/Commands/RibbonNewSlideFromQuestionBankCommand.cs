/*
 * New-slide variant that draws slides from a question bank. Overriding Group makes the inherited
 * execute open the draw-from-bank dialog and skip the imported-slides analytics. The command
 * refreshes when the current slide changes. It is disabled when no scene is current or the current
 * scene is itself a question bank scene, and hidden in the assets view.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Design;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using ElbeLia.Quiz;

namespace ElbeLia.Commands;

public sealed class RibbonNewSlideFromQuestionBankCommand :
        RibbonNewSlideSBCommand
{
    private RibbonNewSlideFromQuestionBankCommand()
    {
        Image = null;
        Events = ProjectEvent.CurrentSlideChanged ;
    }

    public override string Text => ElbeLia.Properties.Resources.NewSlideFromQuestionBank;

    public override string ToolTipTitle => string.Empty;

    protected override string TransactionName => ElbeLia.Properties.Resources.NewSlideFromQuestionBankTransactionName;

    protected override void OnUpdate()
    {
        Enabled = ProjectProvider.CurrentScene != null && !(ProjectProvider.CurrentScene is IQuestionBankScene);
        Visible = View != (int)ZaldarenView.Assets;
    }

    protected override InsertSlideGroups Group
    {
        get { return InsertSlideGroups.QuestionBankQuestions; }
    }
}
