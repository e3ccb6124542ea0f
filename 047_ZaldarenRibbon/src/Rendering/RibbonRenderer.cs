using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Zaldaren.Ribbon.Rendering
{
	/// <summary>
	/// Draws every part of the ribbon in the colours of its <see cref="ColorTable"/>. Widgets and
	/// controls call it through their <see cref="RenderingContext"/>. Assigning a colour table, or
	/// a change of the table's colours, raises <see cref="RedrawRequired"/>.
	/// </summary>
	[TypeConverter(typeof(RibbonRendererConverter))]
	public class RibbonRenderer : IDisposable, IComboBoxRenderer
	{
		private Office2007ColorTable colorTable;

		/// <summary>Raised when whatever the renderer drew must be drawn again.</summary>
		public event EventHandler RedrawRequired;

		public RibbonRenderer()
		{
			ColorTable = new SilverColorTable();
		}

		/// <summary>Gets or sets the colours the renderer draws with.</summary>
		[Browsable(false)]
		public Office2007ColorTable ColorTable
		{
			get { return colorTable; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (colorTable != null)
					colorTable.ColorsChanged -= OnColorsChanged;
				colorTable = value;
				colorTable.ColorsChanged += OnColorsChanged;
				colorTable.SetRenderer(this);
				OnRedrawRequired(EventArgs.Empty);
			}
		}

		private void OnColorsChanged(object sender, EventArgs e)
		{
			OnRedrawRequired(EventArgs.Empty);
		}

		protected virtual void OnRedrawRequired(EventArgs e)
		{
			RedrawRequired?.Invoke(this, e);
		}

		/// <summary>Called before a control paints its widgets.</summary>
		public virtual void OnBeginRenderPass()
		{
		}

		/// <summary>Called after a control painted its widgets.</summary>
		public virtual void OnEndRenderPass()
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && colorTable != null)
				colorTable.ColorsChanged -= OnColorsChanged;
		}

		#region Helpers

		private static void Fill(Graphics graphics, Rectangle bounds, Color color)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0 || color.A == 0)
				return;
			using (Brush brush = new SolidBrush(color))
				graphics.FillRectangle(brush, bounds);
		}

		private static void FillGradient(Graphics graphics, Rectangle bounds, Color top, Color bottom)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			using (Brush brush = new LinearGradientBrush(new Rectangle(bounds.X, bounds.Y - 1, bounds.Width, bounds.Height + 2), top, bottom, LinearGradientMode.Vertical))
				graphics.FillRectangle(brush, bounds);
		}

		private static void Border(Graphics graphics, Rectangle bounds, Color color)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0 || color.A == 0)
				return;
			using (Pen pen = new Pen(color))
				graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		}

		private static Color Fade(Color color, double opacity)
		{
			return Color.FromArgb((int)(Math.Max(0, Math.Min(1, opacity)) * color.A), color);
		}

		#endregion

		#region Text

		/// <summary>Measures text as the renderer draws it.</summary>
		public static Size MeasureTextStatic(Graphics graphics, string text, Font font, TextFormattingInformation format)
		{
			return IndependentText.MeasureText(graphics, text, font, format);
		}

		public virtual Size MeasureText(RenderingContext context, string text, Font font, TextFormattingInformation format)
		{
			return MeasureTextStatic(context.Graphics, text, font, format);
		}

		/// <summary>Draws text in the given colour, or the context's disabled colour when disabled.</summary>
		public virtual void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation format, DrawState state, Color color)
		{
			if ((state & DrawState.Disabled) != 0)
				color = context.DisabledTextColor;
			IndependentText.DrawText(context.Graphics, text, font, bounds, format, color);
		}

		public void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation format, DrawState state)
		{
			DrawText(context, bounds, text, font, format, state, context.DefaultTextColor);
		}

		public void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation format, Color color)
		{
			DrawText(context, bounds, text, font, format, DrawState.Normal, color);
		}

		public virtual void DrawRibbonChunkText(RenderingContext context, Rectangle bounds, string text, Font font)
		{
			DrawText(context, bounds, text, font, context.StandardCenteredText, colorTable.RibbonChunkText);
		}

		public virtual Size MeasurePopupHeadingText(RenderingContext context, string text, Font font, TextFormattingInformation format)
		{
			using (Font bold = new Font(font, FontStyle.Bold))
				return MeasureTextStatic(context.Graphics, text, bold, format);
		}

		public virtual void DrawPopupHeading(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation format, bool drawBackground)
		{
			if (drawBackground)
			{
				Fill(context.Graphics, bounds, colorTable.PopupHeading);
				using (Pen pen = new Pen(colorTable.MenuSeparator))
					context.Graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
			}
			Rectangle textBounds = Rectangle.Inflate(bounds, -4, 0);
			using (Font bold = new Font(font, FontStyle.Bold))
				IndependentText.DrawText(context.Graphics, text, bold, textBounds, format, colorTable.PopupText);
		}

		public virtual void DrawContextualTabTitle(RenderingContext context, Rectangle bounds, EditingContext editingContext, Color color, TextFormattingInformation format)
		{
			IndependentText.DrawText(context.Graphics, editingContext.Text, context.ControlFont, bounds, format, color);
		}

		#endregion

		#region Highlights, glyphs, images

		public virtual Pen CreateHighlightPen()
		{
			return new Pen(colorTable.HighlightBorderColor);
		}

		public virtual Pen CreateShadowPen()
		{
			return new Pen(colorTable.SeparatorDark);
		}

		/// <summary>
		/// Draws a button highlight: the highlight colour at the given opacity, the pushed colour
		/// over it at the pushed opacity.
		/// </summary>
		public virtual void DrawStandaloneHighlight(RenderingContext context, Rectangle bounds, double opacity, double pushedOpacity, DrawState state)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			Color highlight = (state & DrawState.Disabled) != 0 ? colorTable.SeparatorLight : colorTable.HighlightColor;
			Fill(context.Graphics, bounds, Fade(highlight, opacity));
			if (pushedOpacity > 0)
				Fill(context.Graphics, bounds, Fade(colorTable.PushedColor, pushedOpacity));
			if (opacity > 0 || pushedOpacity > 0)
				Border(context.Graphics, bounds, Fade(colorTable.HighlightBorderColor, Math.Max(opacity, pushedOpacity)));
		}

		/// <summary>Draws the flat highlight of a button inside a group or a menu.</summary>
		public virtual void DrawInlineHighlight(Graphics graphics, Rectangle bounds, double opacity, double pushedOpacity)
		{
			Fill(graphics, bounds, Fade(colorTable.HighlightColor, opacity));
			if (pushedOpacity > 0)
				Fill(graphics, bounds, Fade(colorTable.PushedColor, pushedOpacity));
		}

		/// <summary>Draws a glyph (arrow, window button sign) centred in the bounds.</summary>
		public virtual void DrawGlyph(Graphics graphics, Rectangle bounds, GlyphType glyph, DrawState state)
		{
			Color color = (state & DrawState.Disabled) != 0 ? colorTable.RibbonDisabledText
				: (state & DrawState.Hot) != 0 ? colorTable.SystemGlyphHighlight : colorTable.RibbonArrow;
			int cx = bounds.X + bounds.Width / 2;
			int cy = bounds.Y + bounds.Height / 2;
			SmoothingMode oldMode = graphics.SmoothingMode;
			using (Brush brush = new SolidBrush(color))
			using (Pen pen = new Pen(color, 2))
			{
				switch (glyph)
				{
					case GlyphType.DownArrow:
					case GlyphType.ExpandArrow:
						graphics.FillPolygon(brush, new[] { new Point(cx - 3, cy - 1), new Point(cx + 4, cy - 1), new Point(cx, cy + 3) });
						if (glyph == GlyphType.ExpandArrow)
							graphics.FillRectangle(brush, cx - 3, cy - 4, 7, 1);
						break;
					case GlyphType.UpArrow:
						graphics.FillPolygon(brush, new[] { new Point(cx - 3, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 2) });
						break;
					case GlyphType.LeftArrow:
					case GlyphType.AltChevronLeft:
						graphics.FillPolygon(brush, new[] { new Point(cx + 2, cy - 4), new Point(cx + 2, cy + 4), new Point(cx - 2, cy) });
						break;
					case GlyphType.RightArrow:
					case GlyphType.AltChevronRight:
						graphics.FillPolygon(brush, new[] { new Point(cx - 2, cy - 4), new Point(cx - 2, cy + 4), new Point(cx + 2, cy) });
						break;
					case GlyphType.Minimize:
						graphics.FillRectangle(brush, cx - 4, cy + 2, 9, 2);
						break;
					case GlyphType.Maximize:
						using (Pen thin = new Pen(color))
						{
							graphics.DrawRectangle(thin, cx - 4, cy - 4, 8, 7);
							graphics.DrawLine(thin, cx - 4, cy - 3, cx + 4, cy - 3);
						}
						break;
					case GlyphType.Restore:
						using (Pen thin = new Pen(color))
						{
							graphics.DrawRectangle(thin, cx - 2, cy - 5, 7, 6);
							graphics.DrawRectangle(thin, cx - 5, cy - 2, 7, 6);
						}
						break;
					case GlyphType.Close:
						graphics.SmoothingMode = SmoothingMode.AntiAlias;
						graphics.DrawLine(pen, cx - 4, cy - 4, cx + 4, cy + 4);
						graphics.DrawLine(pen, cx + 4, cy - 4, cx - 4, cy + 4);
						break;
				}
			}
			graphics.SmoothingMode = oldMode;
		}

		/// <summary>Draws an image, greyed out when disabled.</summary>
		public virtual void DrawImage(RenderingContext context, Rectangle bounds, Image image, DrawState state)
		{
			if (image == null || bounds.Width <= 0 || bounds.Height <= 0)
				return;
			if ((state & DrawState.Disabled) != 0)
			{
				ControlPaint.DrawImageDisabled(context.Graphics, image, bounds.X, bounds.Y, Color.Transparent);
			}
			else
			{
				context.Graphics.DrawImage(image, bounds);
			}
		}

		public virtual void DrawCheckBox(RenderingContext context, Rectangle bounds, DrawState state)
		{
			Rectangle box = new Rectangle(bounds.X, bounds.Y + (bounds.Height - 13) / 2, 13, 13);
			Fill(context.Graphics, box, colorTable.CheckBoxBackground);
			Border(context.Graphics, box, (state & DrawState.Hot) != 0 ? colorTable.CheckBoxHotBorder : colorTable.CheckBoxBorder);
			if ((state & DrawState.Checked) != 0)
			{
				Color color = (state & DrawState.Disabled) != 0 ? colorTable.RibbonDisabledText : colorTable.RibbonText;
				using (Pen pen = new Pen(color, 2))
				{
					context.Graphics.DrawLines(pen, new[] { new Point(box.X + 3, box.Y + 6), new Point(box.X + 5, box.Y + 9), new Point(box.X + 10, box.Y + 3) });
				}
			}
		}

		#endregion

		#region Separators

		public virtual void DrawSeparator(RenderingContext context, Rectangle bounds)
		{
			using (Pen dark = new Pen(colorTable.SeparatorDark))
			using (Pen light = new Pen(colorTable.SeparatorLight))
			{
				if (bounds.Width > bounds.Height)
				{
					context.Graphics.DrawLine(dark, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
					context.Graphics.DrawLine(light, bounds.Left, bounds.Top + 1, bounds.Right - 1, bounds.Top + 1);
				}
				else
				{
					context.Graphics.DrawLine(dark, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
					context.Graphics.DrawLine(light, bounds.Left + 1, bounds.Top, bounds.Left + 1, bounds.Bottom - 1);
				}
			}
		}

		public virtual void DrawMenuSeparator(RenderingContext context, Point start, Point end)
		{
			using (Pen pen = new Pen(colorTable.MenuSeparator))
				context.Graphics.DrawLine(pen, start, end);
		}

		public virtual void DrawStatusBarSeparator(RenderingContext context, Rectangle bounds)
		{
			colorTable.DrawStatusBarSeparator(context, bounds);
		}

		#endregion

		#region Ribbon, tabs, chunks

		public virtual void DrawRibbonBackground(Graphics graphics, Rectangle bounds)
		{
			Fill(graphics, bounds, colorTable.RibbonBackground);
		}

		public virtual void DrawRibbonTabStripBackground(RenderingContext context, Rectangle bounds)
		{
			Fill(context.Graphics, bounds, colorTable.RibbonTabStripBackground);
		}

		/// <summary>
		/// Draws the background of the selected tab's page, leaving the top edge open over the
		/// tab (from tabOffset, tabWidth wide).
		/// </summary>
		public virtual void DrawRibbonTabBackground(Graphics graphics, Rectangle bounds, int tabOffset, int tabWidth, Color contextualColor)
		{
			Fill(graphics, bounds, colorTable.RibbonTabBackground);
			if (contextualColor.A != 0)
				FillGradient(graphics, new Rectangle(bounds.X, bounds.Y, bounds.Width, Math.Min(bounds.Height, 20)), Fade(contextualColor, 0.5), Color.Transparent);
			using (Pen pen = new Pen(colorTable.RibbonTabEdge))
			{
				graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
				graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
				graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
				if (tabWidth > 0)
				{
					graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left + tabOffset, bounds.Top);
					graphics.DrawLine(pen, bounds.Left + tabOffset + tabWidth, bounds.Top, bounds.Right - 1, bounds.Top);
				}
				else
				{
					graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
				}
			}
		}

		/// <summary>
		/// Draws a chunk's background with its caption area; the hot opacity fades in the chunk
		/// highlight, the pushed opacity its pushed colour.
		/// </summary>
		public virtual void DrawRibbonChunkBackground(RenderingContext context, Rectangle bounds, Rectangle textBounds, double hotOpacity, double pushedOpacity)
		{
			Fill(context.Graphics, bounds, Fade(colorTable.RibbonChunkTextAreaHighlight1, hotOpacity * 0.5));
			if (pushedOpacity > 0)
				Fill(context.Graphics, bounds, Fade(colorTable.RibbonChunkPushed, pushedOpacity));
			FillGradient(context.Graphics, textBounds,
				hotOpacity > 0 ? colorTable.RibbonChunkTextAreaHighlight1 : colorTable.RibbonChunkTextArea1,
				hotOpacity > 0 ? colorTable.RibbonChunkTextAreaHighlight2 : colorTable.RibbonChunkTextArea2);
			using (Pen pen = new Pen(colorTable.RibbonChunkDarkEdge1))
				context.Graphics.DrawLine(pen, bounds.Right - 1, bounds.Top + 2, bounds.Right - 1, bounds.Bottom - 3);
		}

		public virtual void DrawRibbonChunkImageContainer(RenderingContext context, Rectangle container, Image image, Rectangle imageBounds)
		{
			Fill(context.Graphics, container, colorTable.RibbonChunkTextArea1);
			Border(context.Graphics, container, colorTable.RibbonChunkDarkEdge2);
			DrawImage(context, imageBounds, image, DrawState.Normal);
		}

		public virtual void DrawContextualTabGuidelines(Graphics graphics, Rectangle bounds, Color color, bool full)
		{
			if (full)
				FillGradient(graphics, bounds, Fade(color, 0.6), Fade(color, 0.2));
			using (Pen pen = new Pen(color))
			{
				graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
				graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
			}
		}

		public virtual void DrawButtonStripBackground(RenderingContext context, Rectangle bounds)
		{
			Fill(context.Graphics, bounds, colorTable.ButtonGroupBackground);
			Border(context.Graphics, bounds, colorTable.ButtonGroupEdge1);
		}

		public virtual void DrawGalleryBackground(RenderingContext context, Rectangle bounds, bool border, bool inRibbon)
		{
			Fill(context.Graphics, bounds, colorTable.GalleryBackground);
			if (border)
				Border(context.Graphics, bounds, colorTable.RibbonComboBorder);
		}

		#endregion

		#region Title bar, quick access toolbar, application menu

		public virtual void DrawTitleBarBackground(Graphics graphics, Rectangle bounds, bool active)
		{
			FillGradient(graphics, bounds,
				active ? colorTable.ActiveTitleBarBackgroundLight : colorTable.InactiveTitleBarBackgroundLight,
				active ? colorTable.ActiveTitleBarBackgroundDark : colorTable.InactiveTitleBarBackgroundDark);
		}

		public virtual void DrawQatBackground(RenderingContext context, Rectangle bounds)
		{
			Fill(context.Graphics, bounds, colorTable.QatBackground);
		}

		public virtual void DrawQatBackground(RenderingContext context, Rectangle bounds, Point applicationButtonCenter, bool glass)
		{
			Fill(context.Graphics, bounds, glass ? Fade(colorTable.TitleBarToolBarBackground, 0.5) : colorTable.TitleBarToolBarBackground);
			Border(context.Graphics, bounds, colorTable.TitleBarToolBarBorder1);
		}

		public virtual void DrawApplicationPopupBackground(RenderingContext context, Rectangle bounds, Rectangle displayBounds)
		{
			FillGradient(context.Graphics, bounds, colorTable.ApplicationPopupBackground1, colorTable.ApplicationPopupBackground2);
			Border(context.Graphics, bounds, colorTable.ApplicationPopupBorder);
			Fill(context.Graphics, displayBounds, colorTable.PopupBackground);
		}

		#endregion

		#region Popups and menus

		public virtual void DrawPopupBackground(Graphics graphics, Rectangle bounds, bool border)
		{
			Fill(graphics, bounds, colorTable.PopupBackground);
			if (border)
				Border(graphics, bounds, colorTable.PopupBorder);
		}

		public virtual void DrawMenuMargin(RenderingContext context, Rectangle bounds)
		{
			Fill(context.Graphics, bounds, colorTable.MenuMargin);
		}

		public virtual void DrawPopupResizeGripper(RenderingContext context, Rectangle bounds, PopupResizeType resizeType)
		{
			Fill(context.Graphics, bounds, colorTable.PopupResizeGripper);
			using (Brush brush = new SolidBrush(colorTable.SeparatorDark))
			{
				int y = bounds.Y + bounds.Height / 2 - 1;
				for (int x = bounds.X + bounds.Width / 2 - 6; x <= bounds.X + bounds.Width / 2 + 6; x += 4)
					context.Graphics.FillRectangle(brush, x, y, 2, 2);
			}
		}

		public virtual void DrawInformationBackground(Graphics graphics, Rectangle bounds)
		{
			FillGradient(graphics, bounds, colorTable.InformationBackground, Color.White);
			Border(graphics, bounds, colorTable.InformationBorder);
		}

		#endregion

		#region Tool bars, status bars, client panel

		public virtual void DrawToolBarBackground(Graphics graphics, Rectangle bounds)
		{
			FillGradient(graphics, bounds, colorTable.ToolBarBackground1, colorTable.ToolBarBackground2);
		}

		public virtual void DrawToolBarChevronBackground(Graphics graphics, Rectangle bounds)
		{
			FillGradient(graphics, bounds, colorTable.ToolBarChevron1, colorTable.ToolBarChevron2);
		}

		public virtual void DrawStatusBarBackground(Graphics graphics, Rectangle bounds)
		{
			FillGradient(graphics, bounds, colorTable.StatusBarBackground1, colorTable.StatusBarBackground2);
			using (Pen pen = new Pen(colorTable.StatusBarOuterBorder))
				graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
		}

		public virtual void DrawStatusBarExtendedBackground(Graphics graphics, Rectangle bounds, bool border, bool rightToLeft)
		{
			FillGradient(graphics, bounds, colorTable.StatusBarExtendedBackground1, colorTable.StatusBarExtendedBackground2);
			if (border)
			{
				using (Pen pen = new Pen(colorTable.StatusBarInnerBorder))
				{
					int x = rightToLeft ? bounds.Right - 1 : bounds.Left;
					graphics.DrawLine(pen, x, bounds.Top, x, bounds.Bottom - 1);
				}
			}
		}

		public virtual void DrawStatusBarGripper(RenderingContext context, Rectangle bounds)
		{
			using (Brush dark = new SolidBrush(colorTable.StatusBarGripper))
			using (Brush light = new SolidBrush(colorTable.StatusBarGripperHighlight))
			{
				for (int row = 0; row < 3; row++)
				{
					for (int col = 0; col <= row; col++)
					{
						int x = bounds.Right - 4 - col * 4;
						int y = bounds.Bottom - 4 - (row - col) * 4;
						context.Graphics.FillRectangle(light, x + 1, y + 1, 2, 2);
						context.Graphics.FillRectangle(dark, x, y, 2, 2);
					}
				}
			}
		}

		public virtual void DrawClientPanelBackground(Graphics graphics, Rectangle bounds)
		{
			colorTable.DrawClientPanelBackground(graphics, bounds);
		}

		#endregion

		#region Combo boxes

		public virtual void DrawComboBoxBorder(Graphics graphics, Rectangle bounds, DrawState state)
		{
			Border(graphics, bounds, (state & (DrawState.Hot | DrawState.Pushed)) != 0 ? colorTable.HighlightBorderColor : colorTable.RibbonComboBorder);
		}

		public virtual void DrawComboBoxButton(Graphics graphics, Rectangle bounds, DrawState state)
		{
			Color back = (state & DrawState.Pushed) != 0 ? colorTable.PushedColor
				: (state & DrawState.Hot) != 0 ? colorTable.HighlightColor : colorTable.RibbonComboButton;
			Fill(graphics, bounds, back);
			DrawGlyph(graphics, bounds, GlyphType.DownArrow, state);
		}

		/// <summary>Draws a flat combo box over a Windows combo box: its frame and its button.</summary>
		public virtual void DrawComboBox(Control comboBox, Graphics graphics, Rectangle bounds, DrawState state, bool rightToLeft, Color backColor)
		{
			Rectangle inner = Rectangle.Inflate(bounds, -1, -1);
			using (Pen pen = new Pen(backColor))
				graphics.DrawRectangle(pen, inner.X, inner.Y, inner.Width - 1, inner.Height - 1);
			int buttonWidth = SystemInformation.VerticalScrollBarWidth;
			Rectangle button = rightToLeft
				? new Rectangle(inner.Left, inner.Top, buttonWidth, inner.Height)
				: new Rectangle(inner.Right - buttonWidth, inner.Top, buttonWidth, inner.Height);
			DrawComboBoxButton(graphics, button, state);
			DrawComboBoxBorder(graphics, bounds, state);
		}

		#endregion
	}
}
