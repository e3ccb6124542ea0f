/*
 * Changes the layout of slides through a layout popup. When a layout is picked, the slides from
 * the project view go into one undo group and their layouts are set inside a batch operation. The
 * stage is then repainted and the theme color, font and effects commands are updated. The popup is
 * built once with its handler attached and disposed with the command.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using ZaldarenResources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands
{
	public sealed class RibbonSBChangeLayoutCommand :
BaseCommand, IRibbonPopupCommand
	{
		private Zaldaren.Design.UI.Ribbon.Popups.LayoutRibbonPopup popup;

		internal RibbonSBChangeLayoutCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.SlideLayoutChangePng);
			Events = ProjectEvent.None;
			Enabled = false;
			QuickAccessKey = "L";
		}

		#region Properties

		public override string Text => Zaldaren.Design.Properties.Resources.RibbonChangeLayoutCommandText;

		public override string ToolTipTitle => ZaldarenResources.SlideLayoutChangeToolTip;

		#endregion

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			// Needs an open project, a current slide, a stage and any view except question banks.
			Enabled = HasProject && ProjectProvider.CurrentSlideBase != null && Stage != null && View != Zaldaren.Design.UI.ViewType.QuestionBanks;
			Visible = true;
		}

		private void popup_LayoutSelected(object sender, LayoutEventArgs e)
		{
			using (new WaitCursor())
			{
				// Only project views that can list slides are handled; if there are no slides,
				// nothing changes and no undo group is opened.
				if (ProjectView is ISlideCommands slideCommands)
				{
					var slides = slideCommands.GetSlides();

					if (slides != null && slides.Count > 0)
					{
						using (var undoGroup = UndoManager.BeginUndoGrouping(ZaldarenResources.SlideLayout, null))
						{
							foreach (var slide in slides)
							{
								// Each slide joins the undo group before any layout is changed.
								undoGroup.Add(slide);
							}

							using (new BatchOperation("Change Layout", Project, true, "popup_LayoutSelected"))
							{
								foreach (var slide in slides)
								{
									slide.Layout = e.Layout;
								}
							}

							Stage.Invalidate();

							// Update the Color, Fonts and Effects dropdowns after changing the layout
							Command.GetCommand("RibbonThemeColors").Update();
							Command.GetCommand("RibbonThemeFonts").Update();
							Command.GetCommand("RibbonThemeEffects").Update();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a new popup on every call with the layout handler attached; Popup keeps the
		/// first one.
		/// </summary>
		public Zaldaren.Design.UI.Ribbon.Popups.LayoutRibbonPopup GetPopup()
		{
			var popup = new Zaldaren.Design.UI.Ribbon.Popups.LayoutRibbonPopup();
			popup.LayoutSelected += popup_LayoutSelected;
			return popup;
		}

		public IRibbonPopup Popup => popup ?? (popup = GetPopup());

		#region " IDisposable Members "

		/// <summary>
		///     Dispose method.
		/// </summary>
		/// <param name="disposing">Indicates whether to disposing the resources.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing && popup != null)
			{
				popup.Dispose();
				popup = null;
			}
		}

		#endregion
	}
}
