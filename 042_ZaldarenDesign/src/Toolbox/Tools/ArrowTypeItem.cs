/*
 * Represents one arrow-type choice in a drop-down list and previews it as a black horizontal line
 * with a cap built for that type at its start or end. Each type gets its own cap geometry, and the
 * line is shortened by roughly the cap's length so the cap stays inside the 24-unit span. The item
 * lazily creates one ArrowListItemLayer, which paints the hover and selection background, and
 * disposes it with the item. All GDI+ objects created for a preview are released before
 * DrawPreview returns.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using Zaldaren.Enums;
using Zaldaren.Localization.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Toolbox.Tools
{
	sealed class ArrowTypeItem : DropDownListItem
	{
		private ArrowListItemLayer layer;
		private readonly ArrowType arrowtype;
		private readonly bool begin = true;

		public ArrowTypeItem(ArrowType arrowType, bool begin)
		{
			this.arrowtype = arrowType;
			this.begin = begin;
			tooltip = ArrowTypeInfo.GetDescription(arrowType);
		}

		/// <summary>
		/// Built once on first read; the setter ignores assignments.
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
			g.SmoothingMode = SmoothingMode.HighQuality;

			using (var pen = new Pen(Color.Black, 3))
			{
				// Length of the drawn segment before each arrow type trims it for its cap.
				float width = 24;
				GraphicsPath path = null;
				CustomLineCap cap = null;

				try
				{
					// Any type not listed leaves cap null, so a plain line of the full 24 units is
					// drawn.
					switch (arrowtype)
					{
						case ArrowType.Arrow:
							cap = new AdjustableArrowCap(4.3333335f, 4.3333335f, true);
							break;
						case ArrowType.OpenArrow:
							path = new GraphicsPath();
							// The path is used as a stroke, so it draws an open V rather than a
							// filled head.
							path.AddLines(new[] { new PointF(-1.75f, -3f), new PointF(0, 0), new PointF(1.75f, -3f) });
							width--;
							cap = new CustomLineCap(null, path);
							cap.SetStrokeCaps(LineCap.Square, LineCap.Square);
							break;
						case ArrowType.StealthArrow:
							path = new GraphicsPath();
							// This path is used as a fill, so it draws a solid head with a notched
							// back.
							path.AddLines(new[] { new PointF(0, 2.5f), new PointF(-2.5f, -5f), new PointF(0, -3.25f), new PointF(2.5f, -5f) });
							width -= 5;
							cap = new CustomLineCap(path, null);
							break;
						case ArrowType.DiamondArrow:
							path = new GraphicsPath();
							path.AddLines(new[] { new PointF(0f, -2.5f), new PointF(2.5f, 0f), new PointF(0f, 2.5f), new PointF(-2.5f, 0f) });
							width -= 5;
							cap = new CustomLineCap(path, null);
							break;
						case ArrowType.OvalArrow:
							path = new GraphicsPath();
							path.AddEllipse(-2.25f, -2.25f, 4.5f, 4.5f);
							width -= 4.5f;
							cap = new CustomLineCap(path, null);
							break;
					}

					// The cap goes on whichever end begin chooses.
					if (cap != null)
					{
						if (begin)
						{
							pen.StartCap = LineCap.Custom;
							pen.CustomStartCap = cap;
						}
						else
						{
							pen.EndCap = LineCap.Custom;
							pen.CustomEndCap = cap;
						}
					}
					var left = rect.Left + (rect.Width - 24) / 2f;
					// Moves the shortened segment toward the right edge. For a stealth arrow the
					// width is 19, so left shifts by 5 and the arrow end lines up with the full
					// span's left edge.
					if (begin)
						left += 24 - width;
					var top = rect.Top + rect.Height / 2f;

					g.DrawLine(pen, left, top, left + width, top);
				}
				finally
				{
					// Runs even if drawing throws, so the cap and path are always released.
					if (cap != null)
						cap.Dispose();
					if (path != null)
						path.Dispose();
				}
			}
		}

		public ArrowType ArrowType
		{
			get { return arrowtype; }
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
