/*
 * Paints small owner-drawn controls with GDI+. It draws pixel-stepped triangle arrows, combo box
 * items, flat tool buttons and a plain white background, and it has paint helpers that hand the
 * caller's Graphics straight to a delegate. A combo box item passes down a chain of overloads: the
 * first lays out the image and text rectangles, the next ones add wrapping, trimming, a
 * StringFormat and a back colour, and then a BufferedGraphics sized to the item receives all
 * drawing before Render copies it out. DrawToolButton reuses DrawArrow for its drop-down marker.
 */
using Zaldaren.Drawing.Text;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using static Zaldaren.Drawing.Imaging.ImagingHelper;

namespace Zaldaren.Drawing
{
	public static class Painter
	{
		/// <summary>
		/// Draws a solid triangle one pixel row or column at a time. Each step is 2 px shorter than
		/// the last and starts 1 px further in. For Up and Down the base is 2*Height-1 wide and
		/// Width is ignored; for Left and Right the base is 2*Width-1 tall. Any other direction
		/// draws nothing.
		/// </summary>
		public static void DrawArrow(Graphics graphics, RectangleF bounds, ArrowDirection direction, Color color)
		{
			using Pen pen = new Pen(color);

			if (direction == ArrowDirection.Down)
			{
				float left = bounds.Left;
				// With Height 3 the rows are 5, 3 and 1 px long, and they end in a single tip
				// pixel.
				float distance = bounds.Height * 2 - 1;

				for (float top = bounds.Top; top < bounds.Bottom; ++top)
				{
					graphics.DrawLine(pen, left, top, left + distance - 1, top);

					distance -= 2;
					left++;
				}

				// After the loop, left-1 is the tip column, so this line runs through the centre
				// from the top row to the bottom row.
				graphics.DrawLine(pen, left - 1, bounds.Top, left - 1, bounds.Bottom - 1);
			}
			else if (direction == ArrowDirection.Up)
			{
				float left = bounds.Left;
				float distance = bounds.Height * 2 - 1;

				// Starts from the bottom row so the widest row is at the bottom and the tip points
				// up.
				for (float top = bounds.Bottom - 1; top >= bounds.Top; --top)
				{
					graphics.DrawLine(pen, left, top, left + distance - 1, top);

					distance -= 2;
					left++;
				}

				graphics.DrawLine(pen, left - 1, bounds.Top, left - 1, bounds.Bottom - 1);
			}
			else if (direction == ArrowDirection.Left)
			{
				float top = bounds.Top;
				float distance = bounds.Width * 2 - 1;

				// Starts from the right column so the tallest column is on the right and the tip
				// points left.
				for (float left = bounds.Right - 1; left >= bounds.Left; --left)
				{
					graphics.DrawLine(pen, left, top, left, top + distance - 1);

					distance -= 2;
					top++;
				}

				graphics.DrawLine(pen, bounds.Left, top - 1, bounds.Right - 1, top - 1);
			}
			else if (direction == ArrowDirection.Right)
			{
				float top = bounds.Top;
				float distance = bounds.Width * 2 - 1;

				for (float left = bounds.Left; left < bounds.Right; ++left)
				{
					graphics.DrawLine(pen, left, top, left, top + distance - 1);

					distance -= 2;
					top++;
				}

				graphics.DrawLine(pen, bounds.Left, top - 1, bounds.Right - 1, top - 1);
			}
		}

		/// <summary>
		/// Coordinates are relative to the item's own top-left, because the buffered overload later
		/// translates them to bounds. With a 16x16 image in a 20 px row, imageRect is (2,2,16,16)
		/// and the text starts at x=22. Without an image, the text starts at x=4.
		/// </summary>
		public static void DrawComboBoxItem(Graphics graphics, string text, Font font, Rectangle bounds, Image image, DrawItemState state)
		{
			// Each public entry point checks for an empty item, because any of them can be called
			// directly.
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			Rectangle imageRect = Rectangle.Empty;
			Rectangle textRect = new Rectangle(4, 0, bounds.Width - 4, bounds.Height);


			if (image != null)
			{
				imageRect = new Rectangle(2, (bounds.Height - image.Height) / 2, image.Width, image.Height);
				textRect = new Rectangle(image.Width + 6, 0, bounds.Width - (image.Width + 6), bounds.Height);
			}

			DrawComboBoxItem(graphics, text, font, bounds, image, state, imageRect, textRect);
		}

		public static void DrawComboBoxItem(Graphics graphics, string text, Font font, Rectangle bounds, Image image, DrawItemState state, Rectangle imageRect, Rectangle textRect)
		{
			// Keeps text on one line.
			DrawComboBoxItem(graphics, text, font, bounds, image, state, imageRect, textRect, StringFormatFlags.NoWrap);
		}

		private static void DrawComboBoxItem(Graphics graphics, string text, Font font, Rectangle bounds, Image image, DrawItemState state, Rectangle imageRect, Rectangle textRect, StringFormatFlags flags)
		{
			DrawComboBoxItem(graphics, text, font, bounds, image, state, imageRect, textRect, StringFormatFlags.NoWrap, StringTrimming.EllipsisCharacter);
		}

		private static void DrawComboBoxItem(Graphics graphics, string text, Font font, Rectangle bounds, Image image, DrawItemState state, Rectangle imageRect, Rectangle textRect, StringFormatFlags flags, StringTrimming stringTrimming)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			// Left-aligned text is centred vertically, and HotkeyPrefix.None shows '&' as a
			// literal character.
			using (var sf = new StringFormat(flags))
			{
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				sf.HotkeyPrefix = HotkeyPrefix.None;
				sf.Trimming = stringTrimming;

				DrawComboBoxItem(graphics, text, font, bounds, image, state, imageRect, textRect, sf);
			}
		}

		public static void DrawComboBoxItem(Graphics graphics, string text, Font font, Rectangle bounds, Image image, DrawItemState state, Rectangle imageRect, Rectangle textRect, StringFormat stringFormat)
		{
			// Uses ZaldarenColors.Window when no back colour is given.
			DrawComboBoxItem(graphics, text, font, bounds, image, state, imageRect, textRect, stringFormat, ZaldarenColors.Window);
		}

		private static void DrawComboBoxItem(Graphics graphics, string text, Font font, Rectangle bounds, Image image, DrawItemState state, Rectangle imageRect, Rectangle textRect, StringFormat stringFormat, Color backColor)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			// The buffer covers only the item. The translation maps (0,0) to the item's corner,
			// and Render then copies the finished item to graphics in one step.
			using (BufferedGraphics buffer = BufferedGraphicsManager.Current.Allocate(graphics, bounds))
			{
				buffer.Graphics.TranslateTransform(bounds.X, bounds.Y);
				DrawComboBoxItem(buffer, text, font, bounds, image, state, imageRect, textRect, stringFormat, backColor);
				buffer.Render();
			}
		}

		public static void DrawComboBoxItem(BufferedGraphics buffer, string text, Font font, Rectangle bounds, Image image, DrawItemState state, Rectangle imageRect, Rectangle textRect, StringFormat stringFormat, Color backColor)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			// Net effect: the text moves 6 px right and loses 6 px of width, so its right edge
			// stays put. For example, (4,0,100,20) becomes (10,0,94,20).
			textRect.Inflate(-3, 0);
			textRect.Offset(3, 0);

			// Loads the highlight strip, which is an embedded resource in this assembly split into
			// six equal cells side by side.
			var bmp = (Bitmap)GDICache.GetImage(Assembly.GetExecutingAssembly(), "Zaldaren.Drawing.Resources.ComboBoxItem.png");
			var graphics = buffer.Graphics;
			Rectangle rect = new Rectangle(0, 0, bounds.Width, bounds.Height);

			// An empty or fully transparent back colour skips the fill.
			if (!backColor.IsEmpty && backColor.A > 0)
			{
				using (Brush bshBack = new SolidBrush(backColor))
				{
					graphics.FillRectangle(bshBack, rect);
				}
			}

			int cellWidth = bmp.Width / 6;
			int start = 0;

			// A hot, selected, or selected-and-disabled item uses cell 0. A disabled item that is
			// not selected uses cell 3, which starts at 3*cellWidth. The chosen cell is drawn into
			// the item inset 1 px on each side.
			if (((state & (DrawItemState.Selected | DrawItemState.Disabled | DrawItemState.HotLight)) > 0))
			{
				Rectangle rect2 = rect;
				rect2.Inflate(-1, 0);

				if ((state & DrawItemState.Disabled) > 0)
				{
					start = (cellWidth * 3);
				}
				if ((state & DrawItemState.Selected) > 0)
				{
					start = 0;

					if ((state & DrawItemState.HotLight) > 0)
					{
						start = 0;
					}
				}

				graphics.StretchDraw(rect2, new Rectangle(start, 0, cellWidth, bmp.Height), bmp);
			}

			if (image != null)
				graphics.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);


			var formattedText = text;

			if (formattedText.Equals("-", StringComparison.OrdinalIgnoreCase))
			{
				graphics.DrawLine(GDICache.GetPen(ZaldarenColors.MenuCheckDividerDark, 1f, DashStyle.Solid), textRect.Left, textRect.Top, rect.Right, textRect.Top);
				graphics.DrawLine(GDICache.GetPen(ZaldarenColors.MenuCheckDividerLight, 1f, DashStyle.Solid), textRect.Left, textRect.Top + 1, rect.Right, textRect.Top + 1);

				return;
			}

			if (formattedText.Length > 0)
			{
				// If gdi32.DrawText throws any exception, the text is drawn instead with
				// Graphics.DrawString, using Fonts.DefaultFont at the item font's size and style
				// in points.
				try
				{
					gdi32.DrawText(graphics, formattedText, font, ZaldarenColors.WindowText, textRect, stringFormat);
				}
				catch (Exception)
				{
					graphics.DrawString(formattedText, GDICache.GetFont(Fonts.DefaultFont, font.Size, font.Style, GraphicsUnit.Point), GDICache.GetSolidBrush(ZaldarenColors.WindowText), textRect, stringFormat);
				}
			}
		}

		/// <summary>
		/// With no form, the whole surface is cleared to white. Otherwise the form's client
		/// rectangle is moved into the control's coordinates by subtracting the control's position
		/// within the form and rect's origin.
		/// </summary>
		public static void PaintAppBackground(Graphics graphics, Form form, Control control, Rectangle rect = default(Rectangle))
		{
			if (form == null)
			{
				graphics.Clear(Color.White);
				return;
			}

			var formRect = form.ClientRectangle;

			if (control != null)
			{
				var ptScreen = control.PointToScreen(Point.Empty);
				ptScreen = form.PointToClient(ptScreen);
				formRect.Offset(-ptScreen.X, -ptScreen.Y);
				formRect.Offset(-rect.X, -rect.Y);
			}

			// An empty rect means the form's client area when there is no control, and the
			// control's client area when there is one.
			if (rect.IsEmpty)
				rect = (control == null) ? formRect : control.ClientRectangle;

			graphics.FillRectangle(Brushes.White, rect);
		}

		public static void BufferedPaintItemControlItem(
			Graphics sourceGraphics,
			Rectangle rawPaintBounds,
			Point bufferOrigin,
			Action<Graphics, Rectangle> paintAction,
			Graphics targetGraphics = null
		)
		{
			// bufferOrigin and targetGraphics are not passed on.
			BufferedPaint(sourceGraphics, rawPaintBounds, paintAction);
		}

		public static void BufferedPaintWithDefaultContext(
			Graphics sourceGraphics,
			Rectangle rawPaintBounds,
			Action<Graphics, Rectangle> paintAction
		)
			=> BufferedPaint(sourceGraphics, rawPaintBounds, paintAction);

		public static void BufferedPaintWithTempContext(
			this Graphics sourceGraphics,
			Rectangle rawPaintBounds,
			Action<Graphics, Rectangle> paintAction
		)
			=> BufferedPaint(sourceGraphics, rawPaintBounds, paintAction);

		/// <summary>
		/// A flat tool button: the back colour, a frame and highlight when hot, pressed or checked
		/// (a group's buttons share their inner edges), the image centred (greyed when disabled) and
		/// a small arrow at the bottom right for a button with a drop-down.
		/// </summary>
		public static void DrawToolButton(Graphics graphics, Rectangle bounds, Image image, Color backColor, DrawItemState state, ToolButtonGroup group, bool dropDown)
		{
			using (var back = new SolidBrush(backColor))
				graphics.FillRectangle(back, bounds);

			bool enabled = (state & DrawItemState.Disabled) == 0;
			// A disabled button is never drawn pressed or hot, even if it is selected, checked or
			// hot-lit.
			bool pressed = enabled && (state & (DrawItemState.Selected | DrawItemState.Checked)) != 0;
			bool hot = enabled && (state & DrawItemState.HotLight) != 0;
			if (pressed || hot)
			{
				// The highlight colour is laid over the back colour at alpha 96 when pressed and
				// 48 when hot.
				using (var fill = new SolidBrush(Color.FromArgb(pressed ? 96 : 48, SystemColors.Highlight)))
					graphics.FillRectangle(fill, bounds);

				// A button inside a group leaves out the edges it shares with its neighbours.
				using (var pen = new Pen(SystemColors.Highlight))
				{
					// Right and Bottom lie one pixel outside the rectangle, so 1 is subtracted to
					// keep the frame inside bounds.
					int right = bounds.Right - 1, bottom = bounds.Bottom - 1;
					graphics.DrawLine(pen, bounds.Left, bounds.Top, right, bounds.Top);
					graphics.DrawLine(pen, bounds.Left, bottom, right, bottom);
					// None and Start keep the left edge, and None and End keep the right edge. Any
					// other group value draws neither side edge.
					if (group == ToolButtonGroup.None || group == ToolButtonGroup.Start)
						graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bottom);
					if (group == ToolButtonGroup.None || group == ToolButtonGroup.End)
						graphics.DrawLine(pen, right, bounds.Top, right, bottom);
				}
			}

			if (image != null)
			{
				// A 16 px image in a 24 px button is placed 4 px in from each side. When pressed,
				// it shifts 1 px right and down.
				var location = new Point(bounds.Left + (bounds.Width - image.Width) / 2, bounds.Top + (bounds.Height - image.Height) / 2);
				if (pressed)
					location.Offset(1, 1);
				if (enabled)
					graphics.DrawImage(image, new Rectangle(location, image.Size));
				else
					ControlPaint.DrawImageDisabled(graphics, image, location.X, location.Y, backColor);
			}

			if (dropDown)
				DrawArrow(graphics, new RectangleF(bounds.Right - 7, bounds.Bottom - 5, 5, 3), ArrowDirection.Down, enabled ? SystemColors.ControlText : SystemColors.GrayText);
		}

		private static void BufferedPaint(
			Graphics sourceGraphics,
			Rectangle rawPaintBounds,
			Action<Graphics, Rectangle> paintAction
		)
		{
			// Calls paintAction once with the caller's Graphics and bounds unchanged. No buffer is
			// created.
			paintAction.Invoke(sourceGraphics, rawPaintBounds);
		}
	}
}
