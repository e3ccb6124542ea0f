/*
 * Routes ribbon live-preview requests to preview operations, saves state before a preview starts,
 * and handles tab-page and ribbon events for the main form. LivePreview_Preview matches the
 * hovered widget, and often its popup context string or popup type, to a marker, slider, dial
 * face, 360 media marker, table style or font operation stored in e.Operation; anything unmatched
 * goes to BaseOnLivePreview. LivePreview_BeginPreview fills e.State with the theme colors, fonts,
 * slides, shape collection or shapes that the preview may change. Page handlers commit the slide
 * view before a page is left. After the page changes, they pick the slide container, suspend or
 * resume timeline updates and refresh the side panels. Ribbon handlers suspend stage mouse input
 * or hide the stage preview.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Controls;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Properties;
using Zaldaren.Resources;
using ElbeLia.Commands;
using ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;
using ElbeLia.Commands.TableCommands;
using ElbeLia.Controls;
using ElbeLia.Design;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Forms;
using ElbeLia.Shapes;
using ElbeLia.UI;
using ElbeLia.UI.Quiz;
using Zaldaren.Text.Xml;
using Zaldaren.ThreeSixty;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon.TextStyles;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Controls;
using ElbeLia.Ribbon.Widgets;
using ElbeLia.Ribbon;
using Zaldaren.Windows.Forms;
using LivePreviewEventArgs = Zaldaren.Design.UI.Ribbon.LivePreviewEventArgs;
using ElbeLia.Storyboard;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Toast;
using Zaldaren.Wpf;
using Command = Zaldaren.Design.Commands.Command;
using Zaldaren.Text;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Design.UI;

namespace ElbeLia.Forms
{
	public sealed partial class exMainForm : MainForm, Zaldaren.Capture.Recording.IRecordingMainForm, ISynchronizeInvoke, ILoadable, ILoadableProvider, ISubscriptionApplication
	{
		#region Methods

		private void LivePreview_Preview(object sender, LivePreviewEventArgs e)
		{
			// An operation set earlier is kept, so only the first handler to claim a preview
			// builds it.
			if (e.Operation != null)
			{
				// something else is handling it
				return;
			}

			var widget = e.Widget;

			// A disabled widget gets no operation, so nothing is previewed for it; a null widget
			// still goes through the type checks below.
			if (widget != null && !widget.Enabled)
			{
				return;
			}

			if (e.Widget is MarkerLabelQuickStyleGalleryButton marker)
			{
				// The slide view is committed before the operation is built from
				// FormatterContext.ShapesToFormat, and this is done for each of the three
				// quick-style galleries.
				ExSlideView.Commit(true, true);
				e.Operation = new MarkerLivePreviewOperation(e, FormatterContext.ShapesToFormat, marker.QuickStyle);
			}
			else if (e.Widget is SliderTrackQuickStyleGalleryButton slider)
			{
				ExSlideView.Commit(true, true);
				e.Operation = new SliderLivePreviewOperation(e, FormatterContext.ShapesToFormat, slider.QuickStyle);
			}
			else if (e.Widget is DialFacePinQuickStyleGalleryButton dial)
			{
				ExSlideView.Commit(true, true);
				e.Operation = new DialFaceLivePreviewOperation(e, FormatterContext.ShapesToFormat, dial.QuickStyle);
			}
			else if (e.Widget is ThemeColorPickerItem || e.PreviewItem is IThemeColorLivePreviewItem)
			{
				// The preview item's color and context win when it implements
				// IThemeColorLivePreviewItem; only otherwise is the widget cast to
				// ThemeColorPickerItem and its parent to ThemeColorPicker to read them.
				var colorLive = e.PreviewItem as IThemeColorLivePreviewItem;
				var color = colorLive?.ThemeColor ?? ((ThemeColorPickerItem)e.Widget).ThemeColor;
				var context = colorLive?.Context ?? ((ThemeColorPicker)e.Widget.ParentItem).Context;

				// The context string picks the target and whether the color is previewed as a fill
				// (FillType.Solid) or an outline (LineType.Solid); for example
				// "SliderOutlineColor" yields a slider operation with a solid line. Any other
				// context goes to the base handling.
				switch (context)
				{
					case "MarkerFillColor":
						e.Operation = new MarkerLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Solid, color);
						break;
					case "MarkerOutlineColor":
						e.Operation = new MarkerLivePreviewOperation(e, FormatterContext.ShapesToFormat, LineType.Solid, color);
						break;
					case "SliderFillColor":
						e.Operation = new SliderLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Solid, color);
						break;
					case "SliderOutlineColor":
						e.Operation = new SliderLivePreviewOperation(e, FormatterContext.ShapesToFormat, LineType.Solid, color);
						break;
					case "DialFaceFillColor":
						e.Operation = new DialFaceLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Solid, color);
						break;
					case "DialFaceOutlineColor":
						e.Operation = new DialFaceLivePreviewOperation(e, FormatterContext.ShapesToFormat, LineType.Solid, color);
						break;
					case "ThreeSixtyDegreeMediaMarkerAccentColor":
						// The 360 media marker accent is previewed on the slide view's
						// ThreeSixtyDegreeMediaEditor rather than on the shapes to format.
						e.Operation = new ThreeSixtyDegreeMediaMarkerLivePreviewOperation(e, SlideView.ThreeSixtyDegreeMediaEditor, color);
						break;
					default:
						BaseOnLivePreview(sender, e);
						break;
				}

			}
			else if (e.Widget is TextureGalleryButton)
			{
				var texture = (TextureGalleryButton)e.Widget;

				// Texture fills are only handled here for slider and dial face fills; any other
				// context, marker fills included, goes to the base handling.
				if (texture.Popup.Context == "SliderFillColor")
				{
					e.Operation = new SliderLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Picture, texture.Filename);
				}
				else if (texture.Popup.Context == "DialFaceFillColor")
				{
					e.Operation = new DialFaceLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Picture,
																   texture.Filename);
				}
				else
				{
					BaseOnLivePreview(sender, e);
				}
			}
			else if (e.Widget is GradientGalleryButton)
			{
				var gradient = (GradientGalleryButton) e.Widget;

				if (gradient.Popup.Context == "MarkerFillColor")
				{
					// A gradient button with no variation is previewed as a solid fill of Color1
					// alone; otherwise the gradient type, angle and all three colors are passed.
					if (gradient.Variation == GradientVariation.None)
					{
						e.Operation = new MarkerLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Solid, gradient.Color1);
					}
					else
					{
						e.Operation = new MarkerLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Gradient, gradient.Type, gradient.Angle, gradient.Color1, gradient.Color2, gradient.Color3);
					}
				}
				else if (gradient.Popup.Context == "SliderFillColor")
				{
					if (gradient.Variation == GradientVariation.None)
					{
						e.Operation = new SliderLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Solid, gradient.Color1);
					}
					else
					{
						e.Operation = new SliderLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Gradient, gradient.Type, gradient.Angle, gradient.Color1, gradient.Color2, gradient.Color3);
					}
				}
				else if (gradient.Popup.Context == "DialFaceFillColor")
				{
					if (gradient.Variation == GradientVariation.None)
					{
						e.Operation = new DialFaceLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Solid, gradient.Color1);
					}
					else
					{
						e.Operation = new DialFaceLivePreviewOperation(e, FormatterContext.ShapesToFormat, FillType.Gradient, gradient.Type, gradient.Angle, gradient.Color1, gradient.Color2, gradient.Color3);
					}
				}
				else
				{
					BaseOnLivePreview(sender, e);
				}
			}
			else if (e.Widget is DashGalleryButton)
			{
				var dash = (DashGalleryButton) e.Widget;

				// Dash types are only handled here for slider and dial face outlines; a missing
				// popup or any other context falls through to the base handling.
				if (dash.Popup != null && dash.Popup.Context == "SliderOutlineColor")
				{
					e.Operation = new SliderLivePreviewOperation(e, FormatterContext.ShapesToFormat, ((DashGalleryButton) e.Widget).DashType);
				}
				else if (dash.Popup != null && dash.Popup.Context == "DialFaceOutlineColor")
				{
					e.Operation = new DialFaceLivePreviewOperation(e, FormatterContext.ShapesToFormat, ((DashGalleryButton) e.Widget).DashType);
				}
				else
				{
					BaseOnLivePreview(sender, e);
				}
			}
			else if (e.Widget is WeightGalleryButton && ((WeightGalleryButton) e.Widget).Popup is MarkerLabelOutlineRibbonPopup)
			{
				// For weight buttons the target is chosen by the popup's type, not by a context
				// string.
				e.Operation = new MarkerLivePreviewOperation(e, FormatterContext.ShapesToFormat, ((WeightGalleryButton) e.Widget).Weight);
			}
			else if (e.Widget is WeightGalleryButton && ((WeightGalleryButton) e.Widget).Popup is SliderTrackOutlineRibbonPopup)
			{
				e.Operation = new SliderLivePreviewOperation(e, FormatterContext.ShapesToFormat, ((WeightGalleryButton) e.Widget).Weight);
			}
			else if (e.Widget is WeightGalleryButton && ((WeightGalleryButton) e.Widget).Popup is DialFaceOutlineRibbonPopup)
			{
				// A dial face outline weight is previewed with a DialFaceLivePreviewOperation.
				e.Operation = new DialFaceLivePreviewOperation(e, FormatterContext.ShapesToFormat, ((WeightGalleryButton)e.Widget).Weight);
			}
			else if (e.Widget is TableQuickStyleGalleryButton)
			{
				// The commit runs only when a slide view exists, and then the table quick style is
				// previewed.
				BaseCommand.SlideView?.Commit(true,true);
				e.Operation = new TableQuickStylePreviewOperation(e, ((TableQuickStyleGalleryButton)e.Widget).QuickStyle);
			}
			else if(e.Widget is TextStyleRibbonMenuItem item)
			{
				// Fonts are previewed in the text editor context, through a reference built from
				// the text style's UniqueKey.
				e.Operation = new FontLivePreviewOperation(e, FormatterContext.TextEditor,
					new TextStyleRef(item.TextStyle.UniqueKey));
			}
			else
			{
				BaseOnLivePreview(sender, e);
			}
		}
		
		private void LivePreview_BeginPreview(object sender, ShapeLivePreviewEventArgs e)
		{
			// already set
			if (e.State != null)
			{
				return;
			}

			// put this first because it could target theme colors
			if (e.Widget is ThemeColorsGalleryButton)
			{
				// Theme color and font states are built with the Stage; the other states use the
				// parameterless constructor.
				e.State = new LivePreviewState(Stage);
				e.State.SaveThemeColors(RootSlide);
			}
			else if (e.Widget is ThemeFontsGalleryButton)
			{
				e.State = new LivePreviewState(Stage);
				e.State.SaveThemeFonts();

			}
			else if (e.Widget is BackgroundStyleGalleryButton)
			{
				// Background styles save slides only in the Slide context; in any other context
				// State stays null here.
				if (((BackgroundStyleGalleryButton) e.Widget).Popup.Context == BackgroundStyleContext.Slide)
				{
					e.State = new LivePreviewState();
					e.State.SaveSlides();
				}
			}
			else if (e.Widget is MergeShapesMenuItem)
			{
				e.State = new LivePreviewState();
				e.State.SaveShapesCollection();
			}

			// Any widget that did not set a state above, including a background style outside the
			// Slide context, falls back to saving the shapes the event refers to.
			if (e.State == null)
			{
				e.State = new LivePreviewState();
				e.State.SaveShapes(e);
			}
		}

		private void tabControl_Resize(object sender, EventArgs e)
		{
			// Resize events that arrive while the form is being disposed skip the zoom
			// notification.
			if (!Disposing)
			{
				Command.NotifyZoomChanged();
			}	
		}

		private void tabControl_SelectedPageChanging(object sender, EventArgs e)
		{
			this.OnPageChanging(e);
		}

		private void tabControl_SelectedPageChanged(object sender, EventArgs e)
		{
			this.OnPageChanged(e);
			// Views are notified only after OnPageChanged has set the slide and side panels.
			NotifyViewChanged();
		}

		private void tabControl_SelectedSlideChanged(object sender, Zaldaren.Design.Controls.SlidePageEventArgs e)
		{
			// A slide that is not an IShapeContainer leaves the current container null.
			ProjectProvider.CurrentShapeContainer = e.Slide as IShapeContainer;
		}

		private CollapsibleControl CreateSidePanelInstance()
		{
			// The side panel is docked to the right and uses the Metro theme font at size 9.
			return new Zaldaren.Windows.Forms.CollapsibleControl
					   {
						   Font =
							   new DeviceIndependentFont(MetroTheme.Fontname, 9),
							   Dock = DockStyle.Right
					   };
		}

		private void OnPageChanging(EventArgs e)
		{
			// The slide view is committed and the view-changing notice raised before the form view
			// commits, and that commit happens only in Form mode.
			ExSlideView?.Commit(false, true);
			base.OnViewChanging(e);

			if (ExSlideView?.FormView != null && ExSlideView.SlideViewMode == FormView.SlideViewMode.Form)
			{
				ExSlideView.FormView.Commit();
			}
		}

		private void OnPageChanged(EventArgs e)
		{
			// Views 11 and 12 get the current container and resume timeline updates; every other
			// view suspends them.
			if (View == 11 || View == 12)
			{
				var container = ProjectProvider.CurrentShapeContainer;
				// A container whose Owner is null is handed to the slide view as null instead.
				if (container == null || ((Zaldaren.Collections.ICollectionItem)container).Owner == null)
				{
					container = null;
				}
				ExSlideView.Slide = container;
				ProjectFile.TimelineService.ResumeUpdate(true);
			}
			else
			{
				ProjectFile.TimelineService.SuspendUpdate();
			}

			if (View == 2)
			{
				// View 2 closes pages relative to the selected page using TabCloseAction.Previous.
				TabControl.ClosePages(TabControl.SelectedPage, TabCloseAction.Previous);
			}

			var page = TabControl.SelectedPage as QuestionBanksTabPage;
			if (page != null)
			{
				// On a question banks page the static grid instance is pointed at that page's
				// control before the current-slide change is announced.
				QuestionBankGridListUserControl.Instance = page.QuestionBanksControl.QuestionBankControl;
				Command.NotifyCurrentSlideChanged();
			}

			// View 22 applies the same container rule as views 11 and 12 but leaves the timeline
			// alone.
			if (View == 22)
			{
				var container = ProjectProvider.CurrentShapeContainer;
				if (container == null || ((Zaldaren.Collections.ICollectionItem)container).Owner == null)
				{
					container = null;
				}
				ExSlideView.Slide = container;
			}

			UpdateSidePanels();

		}

		private CustomTabPage CreateProjectPageInstance()
		{
			var page = new ProjectTabPage
						   {
							   Text = ElbeLia.Properties.Resources.TabPageStoryView.ToUpper(CultureInfo.CurrentUICulture),
							   TabImage = StockResources.GetSharedImage("ProjectView15x14.png")
						   };

			// An existing StoryBoard is disposed first, so each call leaves one new StoryBoard as
			// ProjectView, filling the new page and wired to both selection events.
			var castXXX = ProjectView as StoryBoard;
			if (castXXX != null)
			{
				castXXX.Dispose();
				castXXX = null;
			}
			castXXX = new StoryBoard(false);
			
			page.Controls.Add(castXXX);
			castXXX.Dock = DockStyle.Fill;
			castXXX.BringToFront();
			castXXX.SlideSelectionChanged += sb_SlideSelectionChanged;
			castXXX.MultiSelectionChanged += sb_MultiSelectionChanged;

			ProjectView = castXXX;

			return page;
		}

		private void Ribbon_BeforePopup(object sender, EventArgs e)
		{
			// Stage mouse input is suspended before a ribbon popup opens, but only while a slide
			// is being edited and the stage has a handle.
			if (BaseCommand.EditingSlide && ExSlideView.Stage.IsHandleCreated)
			{
				ExSlideView.Stage.SuspendMouse();
			}
		}

		private void Ribbon_SelectedTabChanged(object sender, EventArgs e)
		{
			HideStagePreview();
		}

		private void HideStagePreview()
		{
			if (ExSlideView?.Stage != null)
			{
				if (ExSlideView.Stage.IsHandleCreated)
				{
					// HidePreview runs through the form's Invoke, and only once the stage handle
					// exists.
					Invoke((Action) ExSlideView.Stage.HidePreview);
				}
			}
		}

		private void Ribbon_TabMouseDown(object sender, MouseEventArgs e)
		{
			if (ExSlideView != null)
			{
				var tab = sender as Zaldaren.Windows.Forms.Ribbon.RibbonTab;
				if(tab != null)
				{
					var button = tab.GetItemAt(e.Location) as Zaldaren.Windows.Forms.Ribbon.RibbonButton;

					if(button != null)
					{
						// A press on a MoviePreviewCommand button returns early and leaves the
						// stage preview shown; any other press on the tab hides it.
						if(button.Command is MoviePreviewCommand)
						return;
					}
				}
				
				HideStagePreview();
			}
		}
		#endregion

		private void ShowAutoRecoveryPrompt()
		{
			if(ProjectFile.Current != null)
			{
				if(ProjectFile.Current.AutoRecovered)
				{
					// The recovery warning is queued with BeginInvoke, so it shows after the
					// current message is handled rather than inside this call.
					this.BeginInvoke((Action)(() =>
					{
						MessageBoxEx.Show(this,
										Zaldaren.Design.Properties.Resources.ProjectRecoveredMessage,
										Zaldaren.Design.Properties.Resources.ProjectRecoveredTitle,
										MessageBoxButtons.OK,
										MessageBoxIcon.Warning);
					}));
				}
			}
		}
	}
}
