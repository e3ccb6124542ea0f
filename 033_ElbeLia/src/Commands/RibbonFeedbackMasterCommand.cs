/*
 * Popup command for the feedback master. It is enabled and visible from construction and reacts to
 * view, slide and selection changes. Each update calls Refresh. The popup is created on first
 * request and disposed together with the command. Executing the command does nothing itself.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands
{
	public sealed class RibbonFeedbackMasterCommand : BaseCommand, IRibbonPopupCommand
	{
		private FeedbackMasterPopup popup;

		internal RibbonFeedbackMasterCommand()
		{
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
			Image = SR.GetSharedImage(SharedImages.FeedbackMaster16);

			Enabled = true;
			Visible = true;
			QuickAccessKey = "FM";
		}

		public override string Text
		{
			get { return ElbeLia.Properties.Resources.FeedbackMasterGalleryCommandText; }
		}

		public override string ToolTipTitle
		{
			get { return ElbeLia.Properties.Resources.FeedbackMasterGalleryTooltip; }
		}

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			Refresh();
		}

		public IRibbonPopup Popup
		{
			get 
			{
				// Created once and reused for every later request until the command is disposed.
				if (popup == null)
				{
					popup = new FeedbackMasterPopup();
				}
				return popup;
			}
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
}
