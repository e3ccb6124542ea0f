/*
 * Ribbon popup command for inserting a marker. It owns a MarkerRibbonPopup built with false, which
 * is created on first access and disposed with the command. It refreshes on current-project and
 * history changes, and a change in its checked state re-runs its update.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon.Items;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Ribbon.Popups;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerCommand :
	Zaldaren.Design.Commands.BaseCommand,
	Zaldaren.Windows.Forms.Commands.IRibbonPopupCommand
{
	private RibbonPopup popup;
	public override string Text => ElbeLia.Properties.Resources.MarkerNewLine;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.InsertMarkerToolTip;

	#region IToolbarCommand Members

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnCheckChanged(EventArgs e)
	{
		base.OnCheckChanged(e);
		Update(null);
	}

	protected override void OnUpdate()
	{
		this.Visible = true;

		// When the current slide base is a shape state, the command is disabled outright;
		// otherwise its enablement follows EditingSlide. For example, while a shape state is
		// current, Enabled is false even if EditingSlide would be true.
		if (ProjectProvider.CurrentSlideBase is IShapeState)
		{
			this.Enabled = false;
		}
		else
		{
			this.Enabled = EditingSlide;
		}

	}
	#endregion

	public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup
	{
		get
		{
			return popup ?? (popup = new MarkerRibbonPopup(false));
		}
	}

	internal RibbonMarkerCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.ChangeType16);
		Shortcut = System.Windows.Forms.Shortcut.None;
		Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.HistoryChanged;
		QuickAccessKey = "A";
	}

	/// <summary>
	/// Base disposal runs first; the popup is then released and the field cleared.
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
