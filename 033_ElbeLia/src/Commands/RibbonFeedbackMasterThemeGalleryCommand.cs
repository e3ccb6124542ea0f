using System;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using ElbeLia.Ribbon.Widgets;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design;

namespace ElbeLia.Commands
{
	/// <summary>
	/// Theme gallery for the feedback master; choosing a theme repaints the stage and the slide
	/// strip.
	/// </summary>
	internal sealed class RibbonFeedbackMasterThemeGalleryCommand : BaseCommand, IRibbonWidgetCommand
	{
		private RibbonFeedbackMasterThemeGallery gallery;

		public override string Text
		{
			get { return string.Empty; }
		}

		public override string ToolTipTitle
		{
			get { return string.Empty; }
		}

		public Zaldaren.Ribbon.Items.WidgetBase Widget
		{
			get { return Gallery; }
		}

		public RibbonFeedbackMasterThemeGallery Gallery
		{
			get
			{
				// Subscribes to theme selection once, when the gallery is first built.
				if (gallery == null)
				{
					gallery = new RibbonFeedbackMasterThemeGallery { Command = this };
					gallery.ThemeSelected += new EventHandler(gallery_ThemeSelected);
				}
				return gallery;
			}
		}

		internal RibbonFeedbackMasterThemeGalleryCommand()
		{
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
			QuickAccessKey = "H";
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				gallery?.Dispose();
				gallery = null;
			}
		}

		protected override void OnExecute(params object[] values)
		{
		}

		/// <summary>
		/// Loads themes only while viewing the feedback master with a project open, so other views
		/// skip the work.
		/// </summary>
		protected override void OnUpdate()
		{
			if (Project == null || !RibbonChunkFeedbackMasterThemesCommand.ViewingFeedbackMaster)
			{
				return;
			}

			Gallery.LoadThemes(Project);
			Gallery.UpdateSelection();
		}

		/// <summary>
		/// Both the stage and the strip are repainted so each shows the new theme.
		/// </summary>
		private void gallery_ThemeSelected(object sender, EventArgs e)
		{
			SlideView.Stage.Invalidate();
			SlideView.Strip.Invalidate();
		}
	}
}
