/*
 * Replay button with a popup that is built on first use. Clicking the button itself runs the
 * replay-slide action inherited from the base class.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonPreviewReplayCommand : RibbonPreviewReplaySlideCommand, IRibbonPopupCommand
{
	private PreviewReplayPopup popup;

	public override string Text => Zaldaren.Design.Properties.Resources.ReplayNewLine;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.ReplayToolTip;

	public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup => popup ?? (popup = new PreviewReplayPopup());

	protected RibbonPreviewReplayCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.ReplayVideo);
		// Base constructors run first, so this replaces the empty event set the base assigned. As
		// a result, this button also responds to view, project and preview-ready changes.
		base.Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.PreviewReadyChanged;
		base.QuickAccessKey = "R";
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
}
