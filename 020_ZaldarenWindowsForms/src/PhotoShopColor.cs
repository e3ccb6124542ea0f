/*
 * Pairs a swatch name with its color packed as an RGB integer.
 */
using System.ComponentModel;
using System.Drawing;


namespace Zaldaren.Windows.Forms
{
	public struct PhotoShopColor
	{
		public string Description;
		public int Color;
		public PhotoShopColor(string description, int color)
		{
			Description = description;
			Color = color;
		}
	}
}
