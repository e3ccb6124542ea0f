using System;
using System.Drawing;
using System.Collections;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Internal ColorSorter, implements <see cref="IComparer"/> interface.
	/// </summary>
	sealed class ColorSorter : IComparer
	{
		/// <summary>
		/// Implements <see cref="IComparer.Compare"/>.
		/// </summary>
		/// <param name="x">Object to compare to.</param>
		/// <param name="y">Object to compare to.</param>
		/// <returns>-1 if less, 0 if equally, 1 if larger.</returns>
		public int Compare(object x, object y)
		{
			// Either argument that is not a boxed Color makes the cast throw, and so does null.
			Color c1 = (Color)x;
			Color c2 = (Color)y;

			float c1sat, c2sat, c1hue, c2hue;

			c1sat = c1.GetSaturation();
			c2sat = c2.GetSaturation();

			c1hue = c1.GetHue();
			c2hue = c2.GetHue();

			float c1bri = c1.GetBrightness();
			float c2bri = c2.GetBrightness();

			// Ordering is hue first, then saturation, then brightness. Alpha is ignored, so
			// colours differing only in alpha compare equal.
			if (c1hue < c2hue)
				return -1;
			if (c1hue > c2hue)
				return 1;

			if (c1sat < c2sat)
				return -1;
			if (c1sat > c2sat)
				return 1;

			if (c1bri < c2bri)
				return -1;
			if (c1bri > c2bri)
				return 1;

			return 0;
		}
	}
}
