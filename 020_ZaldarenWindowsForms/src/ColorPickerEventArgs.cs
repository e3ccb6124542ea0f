/*
 * Carries a color as event data; Color stays settable, so handlers can replace it.
 */
namespace Zaldaren.Windows.Forms
{
	using System;
	using System.Drawing;

	public sealed class ColorPickerEventArgs :EventArgs
	{
		//--- Public properties
		public Color Color { get; set; }

		//--- Constructors
		public ColorPickerEventArgs(Color color)
		{
			Color = color;
		}
	}
}
