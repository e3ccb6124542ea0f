/*
 * Ribbon command that opens the question bank manager dialog when executed. Its update hook sets
 * nothing, and its tooltip title is empty.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.UI.Quiz;
using ElbeLia.Forms.QuestionBanks;

namespace ElbeLia.Commands;

public sealed class RibbonManageQuestionBanksCommand : Zaldaren.Design.Commands.BaseCommand
{
	public override string Text => ElbeLia.Properties.Resources.ManageQuestionBanks;
	public override string ToolTipTitle => string.Empty;

	protected override void OnUpdate()
	{
	}

	protected override void OnExecute(params object[] values)
	{
		QuestionBankManagerDialog.ShowQuestionBankManagerDialog();
	}

	private RibbonManageQuestionBanksCommand()
	{
	}
}
