/*
 * Ribbon command that exposes a link-question popup, with a shared image and the quick-access key
 * "LQ". Its update and execute hooks are empty, so the popup is all it provides. It refreshes on
 * current-project and history changes, plus one extra raw event flag.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.UI.Quiz;

namespace ElbeLia.Commands;

public sealed class RibbonLockQuestionCommand : LinkQuestionBaseCommand, IRibbonPopupCommand
{
	private ElbeLia.Ribbon.Popups.LinkQuestionPopup popup;
	public override string Text => ElbeLia.Properties.Resources.LockQuestion;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.LockQuestionToolTip;

	#region IRibbonDropDownCommand Members

	protected override void OnUpdate()
	{
	}

	protected override void OnExecute(params object[] values)
	{
	}

	private RibbonLockQuestionCommand()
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
			// The popup is built on first access and then reused. Dispose releases it and clears
			// the field, so a later access would build a fresh one.
			return popup ?? (popup = new LinkQuestionPopup());
		}
	}

	#endregion

	/// <summary>
	/// Base disposal runs first; the popup is then disposed only on an explicit dispose.
	/// </summary>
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
