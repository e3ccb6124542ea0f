namespace Zaldaren.Windows.Forms.Ribbon
{
	using Zaldaren.Drawing;
	using Zaldaren.Ribbon.Items;
	using Metro;

	public sealed class RibbonPopupHeading : PopupHeading
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonPopupHeading"/> class.
		/// </summary>
		public RibbonPopupHeading(string text) : this()
		{
			Text = text;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonPopupHeading"/> class.
		/// </summary>
		public RibbonPopupHeading()
		{
			// Switches to the semibold theme font, keeping the current size but in pixel units.
			Font = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, Font.Size,
				System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
		}
	}
}
