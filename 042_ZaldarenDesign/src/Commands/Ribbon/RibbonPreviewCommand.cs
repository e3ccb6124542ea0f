/*
 * Main preview button with an F12 shortcut and a popup that is built on first use. Execution is
 * inherited from the base preview command.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonPreviewCommand : PreviewCommand, IRibbonPopupCommand
{
	private PreviewRibbonPopup popup;

	public override string Text => Zaldaren.Design.Properties.Resources.PreviewNewLine;

	/// <summary>
	/// Virtual so that derived commands can supply a different popup. The default popup is created
	/// on first read and released in Dispose.
	/// </summary>
	public virtual Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup => popup ?? (popup = new PreviewRibbonPopup());

	protected RibbonPreviewCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.Preview);
		base.Enabled = true;
		base.Visible = true;
		base.QuickAccessKey = "PV";
		base.Shortcut = Shortcut.F12;
		base.Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing && popup != null)
		{
			popup.Dispose();
			popup = null;
		}
	}

	protected override void OnUpdate()
	{
		// Disabled when there is no project, in slide master or theme outline view, or when the
		// project cannot be published.
		base.Enabled = BaseCommand.Project != null && BaseCommand.View != ViewType.SlideMaster && BaseCommand.View != ViewType.ThemeOutlineView && BaseCommand.Project.CanPublish;
		base.Visible = true;
	}
}
