/*
 * Orders colors by the sign of one weighted sum of their alpha, hue, saturation and brightness
 * differences.
 */
using System.Drawing;
using System.Collections;

namespace Zaldaren.Windows.Forms
{
	sealed class HSB_ColorComparer : IComparer
	{
		public static int Compare(Color c1, Color c2)
		{
			int alpha = c1.A - c2.A;
			float hue = c1.GetHue() - c2.GetHue();
			float sat = c1.GetSaturation() - c2.GetSaturation();
			float bri = c1.GetBrightness() - c2.GetBrightness();

			// Example: equal alpha, hues 10 and 20, all else equal gives (-10 × 255) × 255, so -1.
			float result = (((((alpha * 360) + hue) + sat) * 255f) + bri) * 255f;
			return result > 0f ? 1 : (result < 0f ? -1 : 0);
		}

		int IComparer.Compare(object obj1, object obj2)
		{
			return Compare((Color)obj1, (Color)obj2);
		}
	}
}
