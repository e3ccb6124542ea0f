using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System.Drawing;

namespace Zaldaren.Design.Toolbox.Tools
{
	public sealed class ArrowListItemLayer : DropDownListItemLayer
	{
		/// <summary>
		/// Raises the <see cref="E:PaintLayer" /> event.
		/// </summary>
		/// <param name="e">The <see cref="PaintLayerEventArgs"/> instance containing the event data.</param>
		protected override void OnPaint(PaintLayerEventArgs e)
		{
			var g = e.Graphics;
			var rect = Rectangle.Truncate(e.Bounds);

			// Later checks win: selected overrides mouse-down, which overrides hover, so a
			// selected hovered item uses frame 2.
			var index = -1;
			if (IsHover)
				index = 0;
			if (IsMouseDown)
				index = 3;
			if (Selected)
				index = IsHover ? 2 : 1;
			if (index >= 0)
			{
				using (var background = StockResources.GetImage(StockImages.HoverSelectionBackground))
				{
					// The background image holds four equal frames side by side; the index times
					// the frame width gives the source x offset.
					var width = background.Width / 4;
					index *= width;
					g.DrawImage(background, rect, index, 0, width, background.Height, GraphicsUnit.Pixel);
				}
			}
			// The preview is drawn 4 pixels in from each edge so it sits inside the highlight.
			rect.Inflate(-4, -4);
			DrawPreview(g, rect);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ArrowListItemLayer"/> class.
		/// </summary>
		public ArrowListItemLayer(Layers layers, ICatalogViewItem item) : base(layers, item) { }
	}
}
