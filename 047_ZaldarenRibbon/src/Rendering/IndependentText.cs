using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Ribbon.Rendering
{
	/// <summary>
	/// Draws and measures text through GDI (<see cref="TextRenderer"/>) or, where
	/// <see cref="useGdiPlus"/> is set, through GDI+ (<see cref="Graphics.DrawString(string, Font, Brush, RectangleF, StringFormat)"/>),
	/// so that text looks the same whichever surface it is drawn on.
	/// </summary>
	public static class IndependentText
	{
		/// <summary>When set, text is drawn with GDI+ (needed on surfaces GDI cannot draw to).</summary>
		public static bool useGdiPlus;

		/// <summary>
		/// While the ribbon paints its title bar on glass: the graphics of that paint, the area of
		/// the title text, and whether the text gets a glow. Text drawn on that graphics within
		/// those bounds is drawn with GDI+, which keeps the alpha that glass needs.
		/// </summary>
		public static Graphics glassGraphics;
		public static Rectangle glassTextBounds;
		public static bool glassUseGlow;

		private static bool UseGdiPlus(Graphics graphics, Rectangle bounds)
		{
			return useGdiPlus || (glassGraphics != null && graphics == glassGraphics && glassTextBounds.IntersectsWith(bounds));
		}

		/// <summary>Draws text in the bounds with the given format and colour.</summary>
		public static void DrawText(Graphics graphics, string text, Font font, Rectangle bounds, TextFormattingInformation format, Color color)
		{
			if (string.IsNullOrEmpty(text) || bounds.Width <= 0 || bounds.Height <= 0)
				return;

			if (UseGdiPlus(graphics, bounds))
			{
				if (glassUseGlow && graphics == glassGraphics)
				{
					RectangleF glow = bounds;
					glow.Offset(1, 1);
					using (Brush glowBrush = new SolidBrush(Color.FromArgb(96, Color.White)))
						graphics.DrawString(text, font, glowBrush, glow, format.StringFormat);
				}
				using (Brush brush = new SolidBrush(color))
					graphics.DrawString(text, font, brush, bounds, format.StringFormat);
			}
			else
			{
				TextRenderer.DrawText(graphics, text, font, bounds, color, format.TextFormatFlags);
			}
		}

		/// <summary>Measures text on one line (or as the format wraps it with no width limit).</summary>
		public static Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation format)
		{
			if (string.IsNullOrEmpty(text))
				return new Size(0, font.Height);

			if (useGdiPlus)
				return Size.Ceiling(graphics.MeasureString(text, font, PointF.Empty, format.StringFormat));

			return TextRenderer.MeasureText(graphics, text, font, new Size(int.MaxValue, int.MaxValue), format.TextFormatFlags);
		}

		/// <summary>Measures text wrapped to the given width.</summary>
		public static Size MeasureText(Graphics graphics, string text, Font font, int width, TextFormattingInformation format)
		{
			if (string.IsNullOrEmpty(text))
				return new Size(0, font.Height);

			if (useGdiPlus)
				return Size.Ceiling(graphics.MeasureString(text, font, width, format.StringFormat));

			return TextRenderer.MeasureText(graphics, text, font, new Size(width, int.MaxValue), format.TextFormatFlags | TextFormatFlags.WordBreak);
		}
	}
}
