using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Drawing;

namespace ElbeLia.Commands
{
	/// <summary>
	/// Replaces the selected video with another video
	/// </summary>
	public sealed class RibbonReplaceMovieCommand : RibbonAnimationBase, IRibbonPopupCommand
	{
		private RibbonReplaceMoviePopup popup;

		#region Properties
		/// <summary>
		/// In multi-language projects showing a non-primary language, the label adds its code. For
		/// example, with "fr" the label ends in " (FR)".
		/// </summary>
		public override string Text
		{
			get
			{
				var project = Design.ProjectProvider.Current;
				if (project != null && project.IsMultiLanguageProject)
				{
					if (!Design.ProjectProvider.Current.Languages.IsDisplayingPrimaryLanguage())
					{
						return Design.Properties.Resources.ReplaceVideoCommandText + " (" + Design.ProjectProvider.Current.Languages.DisplayLanguage.TwoLetterName.ToUpperInvariant() +")";
					}

					return Design.Properties.Resources.ReplaceVideoCommandText;
				}
				return Design.Properties.Resources.ReplaceVideoCommandText;
			}
		}

		public override string ToolTipTitle => Design.Properties.Resources.ReplaceVideoTooltipText;
		#endregion

		internal RibbonReplaceMovieCommand()
		{
			Events = ProjectEvent.None | ProjectEvent.None | ProjectEvent.None;
			Image = StockResources.GetSharedImage(StockImages.VideoScreen32Png);
			Enabled = true;
			Visible = true;
		}

		protected override void OnUpdate()
		{
			Visible = true;
			// Enabled only while the formatter has a video selected. The command is always
			// visible.
			Enabled = Design.UI.Ribbon.FormatterContext.Video != null;
		}

		/// <summary>
		/// Built once and reused. This class never disposes it.
		/// </summary>
		public IRibbonPopup Popup => popup ?? (popup = new RibbonReplaceMoviePopup());
	}
}
