/*
 * Ribbon popup command whose popup is a MarkerRibbonPopup built with true; the insert-marker
 * command builds the same popup with false. It listens to no project events and enables itself for
 * an open project with a current slide. A change in its checked state re-runs its update.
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
using ElbeLia.Ribbon.Popups;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerChangeTypeCommand :
	Zaldaren.Design.Commands.BaseCommand,
	Zaldaren.Windows.Forms.Commands.IRibbonPopupCommand
{
	private RibbonPopup popup;
	public override string Text => ElbeLia.Properties.Resources.ChangeNewLineIcon;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.ChangeMarkerIconToolTip;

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
		this.Enabled = HasProject && ProjectProvider.CurrentSlide != null;
		this.Visible = true;
	}

	#endregion
	public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup
	{
		get
		{
			// Created on first access and kept until Dispose releases it and clears the field.
			return popup ?? (popup = new MarkerRibbonPopup(true));
		}
	}
	internal RibbonMarkerChangeTypeCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.ChangeType16);
		Shortcut = System.Windows.Forms.Shortcut.None;
		Events = ProjectEvent.None;
	}

	/// <summary>
	/// Base disposal runs first; the popup is then released only on an explicit dispose.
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
