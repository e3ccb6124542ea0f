/*
 * Ribbon command whose popup lets the user choose the slide shown in the preview. Executing it
 * does nothing, so its only effect comes through the popup. The popup is built on the first read
 * of Popup through the overridable CreatePopupInstance, and its slide-selected event sets
 * PreviewView.CurrentSlide. The command is visible when the preview's default commands are
 * available, and enabled only once the preview is ready.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
	public class RibbonPreviewSelectSlideCommand : BaseCommand, IRibbonPopupCommand
	{
		private PreviewSelectRibbonPopup popup;

		protected RibbonPreviewSelectSlideCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.PreviewAudio);
			Events = ProjectEvent.ViewChanged
				| ProjectEvent.CurrentProjectChanged
				| ProjectEvent.PreviewReadyChanged;
			QuickAccessKey = "S";
		}
	
		public override string Text => Properties.Resources.SelectNewLine;
	
		public override string ToolTipTitle => Resources.Properties.Resources.SelectASlidetoPreviewToolTip;

		protected virtual PreviewSelectRibbonPopup CreatePopupInstance()
		{
			return new PreviewSelectRibbonPopup();
		}

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			Visible = PreviewView.AreDefaultCommandsAvailable;
			Enabled = Visible && PreviewView.Ready;
		}

		private void popup_PreviewSlideSelected(object sender, PreviewSlideSelectedEventArgs e)
		{
			PreviewView.CurrentSlide = e.Slide;
		}

		public virtual IRibbonPopup Popup
		{
			get
			{

				// Lazy creation attaches the selection handler once; the same popup is returned
				// until Dispose clears it.
				if (popup == null)
				{
					popup = CreatePopupInstance();
					popup.PreviewSlideSelected += popup_PreviewSlideSelected;
				}
				return popup;
			}
		}
	
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// After base disposal the popup is released and the field nulled, so a later Popup
			// read would build a new instance.
			if (disposing && popup != null)
			{
				popup.Dispose();
				popup = null;
			}
		}
	}
}
