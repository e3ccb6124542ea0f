/*
 * Question-bank variant of the lock-question ribbon command. It shares the popup type, image,
 * quick-access key and events, but has a bank-specific tooltip. Its enablement follows the
 * selection in the question-bank grid.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.UI.Quiz;

namespace ElbeLia.Commands;

public sealed class RibbonLockQuestionQBCommand : LinkQuestionBaseCommand, IRibbonPopupCommand
{
	private ElbeLia.Ribbon.Popups.LinkQuestionPopup popup;
	public override string Text => ElbeLia.Properties.Resources.LockQuestion;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.LockQuestionInBankToolTip;

	#region IRibbonDropDownCommand Members

	protected override void OnUpdate()
	{
		// Visible is forced true before the checks below, so the button still shows when disabled.
		Visible = true;
		var gridList = QuestionBankGridListUserControl.Instance;

		// Enabled only when exactly one row is selected and it is a real item, not an
		// EmptyDisplayItem. If the grid instance is null, the ?. yields a null count, comparing it
		// with 1 is false, and the command is disabled.
		if (gridList?.GridList.SelectedItems.Count == 1)
			this.Enabled = (gridList.GridList.SelectedItem != null && !(gridList.GridList.SelectedItem is EmptyDisplayItem));
		else
			this.Enabled = false;
	}

	protected override void OnExecute(params object[] values)
	{
	}

	private RibbonLockQuestionQBCommand()
	{
		Events = Zaldaren.Design.Commands.ProjectEvent.CurrentProjectChanged |
				 Zaldaren.Design.Commands.ProjectEvent.HistoryChanged |
				 (Zaldaren.Design.Commands.ProjectEvent)64;

		Image = StockResources.GetSharedImage("linked.png");
		QuickAccessKey = "LQ";
	}
	public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup
	{
		get
		{
			return popup ?? (popup = new LinkQuestionPopup());
		}
	}

	#endregion

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing && popup != null)
		{
			popup.Dispose();
			popup = null;
		}
	}
}
