/*
 * Slide-picking command exposed through a popup, visible only in the Slides view and refreshed
 * when the view or the current slide changes; it owns the popup and disposes it.
 */
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
	using Resources = Zaldaren.Design.Properties.Resources;

	public sealed class ViewSlidesCommand : BaseCommand, IPopup
	{
		Popup popup;

		/// <summary>
		/// Internal to force use of <see cref="Command"/> to get instance..
		/// </summary>
		internal ViewSlidesCommand() : base()
		{
			Shortcut = Shortcut.None;
			Image = StockResources.GetSharedImage(StockImages.PlusWindows);
			Events = ProjectEvent.ViewChanged
				| ProjectEvent.CurrentSlideChanged;
		}

		public override string Text =>
			Resources.ViewSlidesCommandText;

		public override string ToolTipTitle =>
			Resources.ViewSlidesCommandToolTipTitle;

		public void Update(ISlide slide)
		{
		}

		/// <summary>
		/// Closes the popup first when the event asks for it, then makes the chosen slide current
		/// under a wait cursor; a slide that is not an ISlide sets the current slide to null.
		/// </summary>
		void SlidePopup_OnSlideSelected(object sender, SlideSelectedEventArgs e)
		{
			using (new WaitCursor())
			{
				if (e.Close && popup is not null)
				{
					popup.ClosePopup();
				}

				ProjectProvider.CurrentSlide = e.Slide as ISlide;
			}
		}

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			Enabled = Project is not null && ProjectProvider.CurrentSlide is not null;
			Visible = View == AppView.Slides;
		}


		/// <summary>
		/// Base disposal runs first; the popup is released only on explicit disposal, and the field
		/// is cleared afterwards.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				if (popup is not null)
				{
					popup.Dispose();
					popup = null;
				}
			}
		}

		public Popup Popup => popup;
	}
}
