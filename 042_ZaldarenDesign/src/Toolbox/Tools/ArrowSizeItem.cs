/*
 * Represents one arrow-size choice in a drop-down list and draws its preview, a short black
 * horizontal line with an adjustable arrow cap at its start or end. The item lazily creates a
 * single ArrowListItemLayer, which paints the hover and selection background before the preview is
 * drawn, and disposes that layer with the item.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using Zaldaren.Enums;
using Zaldaren.Localization.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Toolbox.Tools
{
	sealed class ArrowSizeItem : DropDownListItem
	{
		private ArrowListItemLayer layer;
		private readonly ArrowSize arrowsize;
		private readonly bool begin = true;

		/// <summary>
		/// begin decides which end of the line carries the arrow; the tooltip text is the size's
		/// description.
		/// </summary>
		public ArrowSizeItem(ArrowSize arrowSize, bool begin)
		{
			this.arrowsize = arrowSize;
			this.begin = begin;
			tooltip = ArrowSizeInfo.GetDescription(arrowSize);
		}

		/// <summary>
		/// Created on first read and reused after that; assignments are ignored, so the item keeps
		/// its own layer.
		/// </summary>
		public override CatalogViewLayer Layer
		{
			get
			{
				if (layer == null)
				{
					layer = new ArrowListItemLayer(cataloglayers, this);
				}
				return layer;
			}
			set { }
		}

		public override void DrawPreview(Graphics g, Rectangle rect)
		{
			// AdjustableArrowCap measures width and height in multiples of the pen width, which is
			// 3 here.
			var arrowSize = ArrowSizeAttribute.GetArrowSize(arrowsize);
			var width = arrowSize.Width;
			var height = arrowSize.Height;

			g.SmoothingMode = SmoothingMode.HighQuality;

			using (var pen = new Pen(Color.Black, 3))
			{
				const float lineWidth = 24;
				// arrwidth equals the full 24 units, so the begin shift below adds nothing and
				// both directions draw the same span.
				var arrwidth = lineWidth;

				using (var arrow = new AdjustableArrowCap(width, height, true))
				{
					if (begin)
					{
						pen.StartCap = LineCap.Custom;
						pen.CustomStartCap = arrow;
					}
					else
					{
						pen.EndCap = LineCap.Custom;
						pen.CustomEndCap = arrow;
					}

					// Centers the 24-unit line: in a 40-pixel rect at x 0, left is 8 and the line
					// ends at 32.
					var left = rect.Left + (rect.Width - lineWidth) / 2;
					if (begin)
						left += lineWidth - arrwidth;
					var top = rect.Top + rect.Height / 2f;

					g.DrawLine(pen, left, top, left + arrwidth, top);
				}
			}
		}

		public ArrowSize ArrowSize
		{
			get { return arrowsize; }
		}


		public bool Begin
		{
			get { return begin; }
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Drawing.Image"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (layer != null)
				{
					layer.Dispose();
					layer = null;
				}
			}

			base.Dispose(disposing);
		}
	}
}
