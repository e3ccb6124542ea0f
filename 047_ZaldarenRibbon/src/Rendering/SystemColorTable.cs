/*
 * Builds the ribbon palette from the current Windows system colours instead of fixed values and
 * rebuilds it when the user changes those colours. PopulateSystemColors takes SystemColors.Control
 * as a base and derives lighter or darker shades from it through DrawingMethods and the
 * AdjustContrast helper. It picks the direction of each shift from the base's brightness, then
 * calls OnColorsChanged. Once a renderer is attached, OnRendererChanged subscribes to
 * SystemEvents.UserPreferenceChanged, and each Color-category change reruns PopulateSystemColors;
 * detaching the renderer unsubscribes. The drawing overrides paint flat, system-tinted tab
 * highlights and a panel gradient.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Win32;

namespace Zaldaren.Ribbon.Rendering
{
	/// <summary>
	/// Provides an implementation of ColorTable based on the settings in the system.
	/// </summary>
	public class SystemColorTable : Office2007ColorTable
	{
		#region Constructors
		/// <summary>
		/// By the time the constructor returns, the palette is filled and OnColorsChanged has
		/// already been called once.
		/// </summary>
		public SystemColorTable()
		{
			PopulateSystemColors();
		}

		/// <summary>
		/// Reassigns every property it sets on each call, so it can run again after a system colour
		/// change, and it forces RoundedHighlights back to false every time.
		/// </summary>
		private void PopulateSystemColors()
		{
			Color baseColor = SystemColors.Control;
			// GetBrightness is the HSL lightness from 0 to 1. A dark base, below 0.7 for baseLight
			// or below 0.5 for baseLighter, is adjusted by +30 or +20, and a lighter one by -30 or
			// -20. For example, brightness 0.94 gives -30 and -20, while brightness 0.6 gives +30
			// and -20.
			Color baseLight = DrawingMethods.AdjustColorBrightness(baseColor, (baseColor.GetBrightness() < .7f) ? 30 : -30);
			Color baseLighter = DrawingMethods.AdjustColorBrightness(baseColor, (baseColor.GetBrightness() < .5f) ? 20 : -20);

            this.RibbonTabStripBackground = baseColor;
			this.RibbonTabStripNormalTabText = SystemColors.ControlText;
			this.RibbonTabStripSelectedTabText = SystemColors.ControlText;
            // Below brightness 0.5 the edge is the base adjusted by 100; otherwise it is
            // ControlDark, and RibbonTabEdge later copies this value.
            this.RibbonTabStripSelectedTabEdge = (baseColor.GetBrightness() < .5f) ?
			    DrawingMethods.AdjustColorBrightness(baseColor, 100) : SystemColors.ControlDark;
			// The padding and both selected-tab centre colours share one value: the base adjusted
			// by +10, or by -20 when its brightness is 0.9 or more.
			this.RibbonTabStripSelectedTabPadding = 
                    DrawingMethods.AdjustColorBrightness(baseColor, (baseColor.GetBrightness() < .9f)? 10 : -20);

            this.RibbonTabStripSelectedTabCenter1 = this.RibbonTabStripSelectedTabPadding;
			this.RibbonTabStripSelectedTabCenter2 = this.RibbonTabStripSelectedTabPadding;
            this.RibbonTabStripNormalTabHighlightEdge = SystemColors.ControlDark;

			this.RibbonBackground = baseColor;
			this.RibbonTabBackground = baseLighter;
			this.RibbonTabEdge = this.RibbonTabStripSelectedTabEdge;

			// With threshold 0.7, a base of brightness 0.94 is adjusted by -40 here and by -55 for
			// RibbonChunkTextArea1, while a base of 0.4 gets +40 and +55. The second edge and the
			// text-area shades are derived from these results, so the order of these assignments
			// matters.
			this.RibbonChunkDarkEdge1 = AdjustContrast(baseColor, 0.7f, 40);
			this.RibbonChunkDarkEdge2 = DrawingMethods.AdjustColorBrightness(this.RibbonChunkDarkEdge1, -15);
			this.RibbonChunkHighlightEdge =  DrawingMethods.AdjustColorBrightness(baseColor, 100);
            this.RibbonChunkTextArea1 = AdjustContrast(baseColor, 0.7f, 55);
            this.RibbonChunkTextArea2 = DrawingMethods.AdjustColorBrightness(this.RibbonChunkTextArea1, 30); ;
            this.RibbonChunkTextAreaHighlight1 = DrawingMethods.AdjustColorBrightness(this.RibbonChunkTextArea1, 20);
			this.RibbonChunkTextAreaHighlight2 = DrawingMethods.AdjustColorBrightness(this.RibbonChunkTextArea2, 20);

            // The text colour flips at brightness 0.9: white below it, black at or above it, so a
            // base of 0.94 gives black.
            this.RibbonChunkText = baseColor.GetBrightness() < 0.9f ? Color.White : Color.Black;

            this.ButtonGroupBackground = baseLight;
			this.ButtonGroupEdge1 = DrawingMethods.AdjustColorBrightness(this.ButtonGroupBackground, -20);
			this.ButtonGroupEdge2 = DrawingMethods.AdjustColorBrightness(this.ButtonGroupBackground, -10);

            this.RibbonText = SystemColors.ControlText;
			this.RibbonDisabledText = SystemColors.GrayText;
			this.PopupDisabledText = Color.FromArgb(167, 167, 167);

            this.RibbonComboBorder =SystemColors.ControlDark;
			this.RibbonComboButton = Win32.GetSystemColor(Win32.SystemColorIndex.COLOR_GRADIENTINACTIVECAPTION);
			this.RibbonArrow = SystemColors.ControlDarkDark;

            this.PopupBackground = SystemColors.Window;
			this.PopupBorder = SystemColors.ControlDark;
			// Compares the two float brightness values exactly. Only when the popup background
			// matches the base's brightness is the margin shifted, by +50 below 0.7 and by -30
			// otherwise; in every other case the margin is the base colour itself.
			if (this.PopupBackground.GetBrightness() == baseColor.GetBrightness())
			{
				this.MenuMargin = DrawingMethods.AdjustColorBrightness(baseColor, (baseColor.GetBrightness() < .7f) ? 50 : -30);
			}
			else
			{
				this.MenuMargin = baseColor;
			}
			this.MenuSeparator = baseLight;


            this.ScrollButtonBackground = baseLight;
            this.ScrollButtonDisabledBackground = baseColor;
			this.ScrollBarBackground = SystemColors.ScrollBar;
			this.ScrollBarWidgetBorder = SystemColors.ControlDarkDark;
			this.ScrollBarWidgetGlass = DrawingMethods.AdjustColorBrightness(this.ScrollBarWidgetBorder, 100);
			this.ScrollBarHighlightColor = SystemColors.ControlDark;

            this.StatusBarBackground1 = baseColor;
			this.StatusBarBackground2 = AdjustContrast(baseColor, 0.9f, 50);
			this.StatusBarOuterBorder = SystemColors.ControlDarkDark;
			this.StatusBarInnerBorder = SystemColors.ControlLight;
			this.StatusBarText = SystemColors.ControlText;

			this.InformationBackground = SystemColors.Info;
			this.InformationBorder = SystemColors.InfoText;
			this.InformationText = SystemColors.InfoText;

			this.StatusBarExtendedBackground1 = AdjustContrast(baseColor, 0.7f, 20);
			this.StatusBarExtendedBackground2 = SystemColors.ControlDark;

            // Keeps the system highlight's RGB but sets its alpha to 50; DrawNormalTabHighlight
            // below replaces that alpha again when it fills.
            this.HighlightColor = Color.FromArgb(50, SystemColors.Highlight);
			this.HighlightShineColor = Color.Transparent;
			this.HighlightBorderColor = SystemColors.Highlight;

            this.PushedColor = DrawingMethods.AdjustColorBrightness(SystemColors.Highlight, -50);

            this.RibbonComboBackground = SystemColors.Window;

            this.PopupHeading = baseLight;
            this.PopupResizeGripper = DrawingMethods.InterpolateColors(SystemColors.Control, SystemColors.ControlDark, 0.5f);
			this.PopupText = SystemColors.WindowText;

			this.QatBackground = DrawingMethods.AdjustColorBrightness(SystemColors.Control, -10); 
			this.QatForeground = SystemColors.ActiveCaptionText;

			// Reuses the Control/ControlDark blend computed for PopupResizeGripper above, so this
			// line must stay after that one.
			this.RibbonChunkPushed = this.PopupResizeGripper;

            this.CheckBoxBackground = SystemColors.ControlLight;
            this.CheckBoxBorder = SystemColors.ControlDark;
            this.CheckBoxHotBorder = SystemColors.ControlDarkDark;

            this.ToolBarBackground1 = DrawingMethods.AdjustColorBrightness(SystemColors.Control, 10);
			this.ToolBarBackground2 = SystemColors.Control;
			this.ToolBarBackground3 = DrawingMethods.InterpolateColors(SystemColors.Control, SystemColors.ControlDark, 0.5f);
			this.ToolBarChevron1 = SystemColors.ControlDark;
			this.ToolBarChevron2 = SystemColors.ControlDarkDark;

			this.SeparatorDark = SystemColors.ControlDark;
			this.SeparatorLight = SystemColors.ControlLight;

			this.StatusBarGripper = SystemColors.ControlDarkDark;
			this.StatusBarGripperHighlight = SystemColors.ControlLight;


			this.ActiveTitleBarBackgroundDark = SystemColors.ActiveCaption;
			this.ActiveTitleBarBackgroundLight = Win32.GetSystemColor(Win32.SystemColorIndex.COLOR_GRADIENTACTIVECAPTION);
			this.InactiveTitleBarBackgroundDark = SystemColors.InactiveCaption;
			this.InactiveTitleBarBackgroundLight = Win32.GetSystemColor(Win32.SystemColorIndex.COLOR_GRADIENTINACTIVECAPTION);
			this.ActiveTitleBarBorder = DrawingMethods.AdjustColorBrightness(SystemColors.ActiveCaption, -100);
			this.InactiveTitleBarBorder = DrawingMethods.AdjustColorBrightness(SystemColors.InactiveCaption, -100);
			this.TitleBarText = SystemColors.ActiveCaptionText;
			this.InactiveTitleBarText = SystemColors.InactiveCaptionText;
			this.TitleBarApplicationText = SystemColors.ActiveCaptionText;

			// The title-bar toolbar and both its borders take the inactive-caption gradient colour
			// read above, so they render as one flat colour.
			this.TitleBarToolBarBackground = this.InactiveTitleBarBackgroundLight;
			this.TitleBarToolBarBorder1 = this.TitleBarToolBarBackground;
			this.TitleBarToolBarBorder2 = this.TitleBarToolBarBackground;

			this.ApplicationButtonBackground = SystemColors.ControlDark;
			this.ApplicationButtonBorder = SystemColors.ControlDarkDark;

            this.ActiveWindowFrameBackground = DrawingMethods.InterpolateColors(SystemColors.ActiveCaption, SystemColors.Control, 0.5f);
            this.InactiveWindowFrameBackground = DrawingMethods.InterpolateColors(SystemColors.InactiveCaption, SystemColors.Control, 0.5f);
            // The frame borders are derived from the frame backgrounds assigned on the two lines
            // above, so those must be set first.
            this.ActiveWindowFrameBorder = DrawingMethods.AdjustColorBrightness(this.ActiveWindowFrameBackground, -70);
            this.InactiveWindowFrameBorder = DrawingMethods.AdjustColorBrightness(this.InactiveWindowFrameBackground, -70);

			this.SystemGlyph1 = SystemColors.ActiveCaptionText;
			this.SystemGlyph2 = SystemColors.ActiveCaptionText;
			this.SystemGlyphHighlight = Color.Transparent;

			this.SystemButtonBorder = SystemColors.ActiveCaptionText;
			this.SystemButtonHighlight = Color.FromArgb(50, SystemColors.ActiveCaptionText);
			this.SystemButtonBackground = Color.FromArgb(100, SystemColors.ActiveCaptionText);
			this.SystemButtonPushed = SystemColors.ControlDarkDark;

            this.GalleryBackground = Color.Transparent;

            this.ApplicationPopupBackground1 = baseLight;
			this.ApplicationPopupBackground2 = SystemColors.Control;
			this.ApplicationPopupBorder = DrawingMethods.AdjustColorBrightness(SystemColors.Control, 100);

			//this class targets system colors - disable rounded corners to prevent
			//odd colored corners
			this.RoundedHighlights = false;


			// Called last, after every property above and RoundedHighlights are set.
			OnColorsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Chooses the sign of factor from the colour's brightness: below threshold it is used as
		/// given, at or above it is negated. Example: with threshold 0.7 and factor 40, brightness
		/// 0.5 gives +40 and brightness 0.8 gives -40.
		/// </summary>
		private Color AdjustContrast(Color color, float threshold, int factor)
		{
			return DrawingMethods.AdjustColorBrightness(color, (color.GetBrightness() < threshold) ? factor : -factor);
		}
		#endregion

		#region ColorTable Overrides



		/// <summary>
		/// Paints only a flat fill and the outline over the same open six-point shape as the silver
		/// table. The fill alpha is 50 × opacity and replaces HighlightColor's own alpha of 50
		/// rather than multiplying it, so opacity 0.5 gives 25. Opacity above 1 makes the pen's
		/// Color.FromArgb throw, because 255 × opacity exceeds 255.
		/// </summary>
		public override void DrawNormalTabHighlight(RenderingContext context, 
			Rectangle bounds, double opacity)
		{
			Point[] highlight = new Point[]{    
				new Point(bounds.Left, bounds.Bottom - 1),
				new Point(bounds.Left, bounds.Top + 2),
				new Point(bounds.Left + 2, bounds.Top),

				new Point(bounds.Right - 3, bounds.Top),
				new Point(bounds.Right - 1, bounds.Top + 2),
				new Point(bounds.Right - 1, bounds.Bottom - 1)};


			//fill highlight
			using (SolidBrush brush = new SolidBrush(Color.FromArgb((int) (50 * opacity),
				this.HighlightColor)))
			{
				context.Graphics.FillPolygon(brush, highlight);
			}

			//draw highlight border
			using (Pen borderPen = new Pen(Color.FromArgb((int) (255 * opacity),
				this.RibbonTabStripNormalTabHighlightEdge)))
			{
				context.Graphics.DrawLines(borderPen, highlight);
			}
		}

		/// <summary>
		/// AppWorkspace fades toward White, and each Blend factor is the share of White: 30% at the
		/// top, none at three quarters of the height and 15% at the bottom. On a 200-pixel panel,
		/// pure AppWorkspace falls at y 150.
		/// </summary>
		public override void DrawClientPanelBackground(Graphics graphics, Rectangle bounds)
		{
			using (LinearGradientBrush backBrush = new LinearGradientBrush(bounds, 
				SystemColors.AppWorkspace, Color.White, LinearGradientMode.Vertical))
			{
				Blend blend = new Blend(3);
				blend.Positions[0] = 0.0f;
				blend.Factors[0] = 0.3f;

				blend.Positions[1] = 0.75f;
				blend.Factors[1] = 0.0f;

				blend.Positions[2] = 1.0f;
				blend.Factors[2] = 0.15f;

				backBrush.Blend = blend;

				graphics.FillRectangle(backBrush, bounds);
			}
		}


		/// <summary>
		/// Removing the handler before adding it keeps at most one subscription however often a
		/// renderer is set. SystemEvents is static and holds a reference to this table while
		/// subscribed, so clearing the renderer unsubscribes and lets the table be released.
		/// </summary>
		protected override void OnRendererChanged()
		{
			if(this.Renderer != null)
			{
				SystemEvents.UserPreferenceChanged -= OnUserPreferenceChanged;
				SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
			}
			else
				SystemEvents.UserPreferenceChanged -= OnUserPreferenceChanged;
			
		}

		/// <summary>
		/// Ignores every preference category except Color. A rebuild reruns the whole population,
		/// including the OnColorsChanged call.
		/// </summary>
		private void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
		{
			if(e.Category == UserPreferenceCategory.Color)
			{
				PopulateSystemColors();
			}
		}

		#endregion

	}
}
