/*
 * Applies and maintains the fill and line colors that mark a hotspot as correct or incorrect.
 * PopulateClickableShapeProperties sets a full solid appearance from ControlPaint constants, while
 * UpdateCorrectIncorrectColor only swaps colors that still match the opposite default.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;

namespace ElbeLia.Shapes
{
	public sealed class ClickableAreaHelper
	{
		// copies Open Hotspot Properties so changing the default
		// behavior of OpenHotspots stops here.

		public static void PopulateClickableShapeProperties(IShape shape, bool correct)
		{
			shape.Appearance.FillType = FillType.Solid;

			Color color = correct ? ControlPaint.HotspotCorrectColor : ControlPaint.HotspotIncorrectColor;

			shape.Appearance.SolidFill.Color = color;
			// The line reuses the fill's RGB but is forced to full alpha.
			shape.Appearance.SolidLine.Color = Color.FromArgb(255, color);
			shape.Appearance.LineType = LineType.Solid;
			shape.Appearance.LineStyle.LineWidth = ControlPaint.HotspotLineThickness;
			shape.Appearance.Margins.SetAll(ControlPaint.HotspotMargin);
		}
        
		public static void UpdateCorrectIncorrectColor(IShape shape, bool correct)
		{
			Color newColor = correct ? ControlPaint.HotspotCorrectColor : ControlPaint.HotspotIncorrectColor;
			Color oldColor = correct ? ControlPaint.HotspotIncorrectColor : ControlPaint.HotspotCorrectColor;

			Color newColorNoTransparency = Color.FromArgb(255, newColor);
			Color oldColorNoTransparency = Color.FromArgb(255, oldColor);

			// Theme and scheme colors are resolved to concrete colors before comparing; since the
			// comparison ignores alpha, a fill with the old default's RGB at any transparency is
			// replaced by the new default, alpha included.
			if (HotspotColorsMatch(shape.Appearance.SolidFill.Color.ToColor(shape.ThemeColors, shape.ColorScheme), oldColor))
			{
                shape.Appearance.SolidFill.Color = newColor;
			}

			// The line is compared against the opaque old color and set to the opaque new one,
			// matching how PopulateClickableShapeProperties builds lines.
			if (HotspotColorsMatch(shape.Appearance.SolidLine.Color.ToColor(shape.ThemeColors, shape.ColorScheme), oldColorNoTransparency))
			{
                shape.Appearance.SolidLine.Color = newColorNoTransparency;
			}
		}

        /// <summary>
        /// Compares only red, green and blue; alpha is ignored on purpose for the matches above.
        /// </summary>
        private static bool HotspotColorsMatch(System.Drawing.Color a, System.Drawing.Color b) {
            return a.R == b.R && a.G == b.G && a.B == b.B;
        }
	}
}
