/*
 * Paints the round-thumb slider style, both on screen and as vector data. The thumb is an ellipse,
 * or a rectangle for a non-tiled picture fill. When the base painter allows thumb dots, it adds a
 * faint white arc over the thumb's upper half, shifted 0.75 down, and a centred dot half the
 * thumb's size.
 */
using Enums = Zaldaren.Enums;
using System.Drawing;
using System.Drawing.Drawing2D;

using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Bridgewater.Player.Objects.Data;

namespace ElbeLia.Shapes.Controls
{
	internal class SliderStyle1 : SliderPainterRound
	{
		public override GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance)
		{
			GraphicsPath path = new GraphicsPath();
			var normal = ImagingHelper.NormalizeRectangle(bounds);

			//Do not allow 0 or negative values
			if (normal.Width > 0 && normal.Height > 0)
			{
				// A non-tiled picture keeps its rectangular image shape instead of being clipped
				// to an ellipse.
				if (thumbAppearance.FillType == Enums.FillType.Picture && thumbAppearance.PictureFill.Tile == false)
				{
					path.AddRectangle(bounds);
				}
				else
				{
					path.AddEllipse(bounds);
				}
			}

			return path;
		}

		protected override GraphicsPath CreateThumbInnerShadowPath(RectangleF bounds)
		{
			GraphicsPath path = new GraphicsPath();

			var normal = ImagingHelper.NormalizeRectangle(bounds);
			
			//Do not allow 0 or negative values
			if (normal.Width > 0 && normal.Height > 0)
			{
				//Generatethe semi circle parameters so that the circle will be right for the thumb shape
				path.AddArc(bounds, 180, 180);
			}

			return path;
		}

		private RectangleF GetDotBounds(RectangleF thumbBounds)
		{
			RectangleF dotBounds = thumbBounds;

			float halfWidth = thumbBounds.Width / 2;
			float halfHeight = thumbBounds.Height / 2;

			// Insets by a quarter of each dimension on every side. A 20×20 thumb gives a centred
			// 10×10 dot.
			dotBounds.Inflate(-(halfWidth * 0.5f), -(halfHeight * 0.5f));

			return dotBounds;
		}

		public override void PaintThumb(PaintLayerEventArgs e, IAppearance thumbAppearance, Rectangle thumbBounds)
		{
			if (thumbBounds.Width == 0 || thumbBounds.Height == 0)
			{
				return;
			}

			//Draw thumb with fill
			PaintThumbFill(e, thumbAppearance, thumbBounds);

			//Dots
			if (this.IsThumbDotSupported(thumbAppearance))
			{
				//Inner shadow
				RectangleF thumbShadow = thumbBounds;
				thumbShadow.Offset(0, 0.75f);
				using (GraphicsPath shadowPath = CreateThumbInnerShadowPath(thumbShadow))
				using (Pen shadowPen = new Pen(Color.FromArgb(76, Color.White)))
				{
					e.Graphics.DrawPath(shadowPen, shadowPath);
				}

				//Dot is square in center of thumb with dimentions 1/2 of thumb
				PaintThumbDot(e.Graphics, GetDotBounds(thumbBounds), GetDotColor(thumbAppearance, e.DrawingTheme));
			}
		}

		public override void AddThumbVectorData(bwVectorData vectorData, Rectangle thumbBounds, IAppearance thumbAppearance, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
		{
			if(thumbBounds.Width == 0 || thumbBounds.Height==0)
			{
				return;
			}

			using (GraphicsPath thumbPath = this.CreateThumbPath(thumbBounds, thumbAppearance))
			{
				vectorData.DrawPath(thumbPath.GetBounds(), thumbPath.PathData.Points, thumbPath.PathData.Types);
			}

			// Ends the thumb's fill and path before the shadow line style is set, so the highlight
			// is emitted as a separate stroke.
			vectorData.EndFill();

			vectorData.EndPath();

			//Dots
			if (this.IsThumbDotSupported(thumbAppearance))
			{
				RectangleF thumbShadow = thumbBounds;
				thumbShadow.Offset(0, 0.75f);
				using (GraphicsPath shadowPath = CreateThumbInnerShadowPath(thumbShadow))
				{
					vectorData.SetLineStyle(1, Color.FromArgb(76, Color.White), eLineCapType.round, eLineJoinType.round, eLineScaleMode.none);
					vectorData.DrawPath(shadowPath.GetBounds(), shadowPath.PathData.Points, shadowPath.PathData.Types);
				}
				this.AddThumbDotVectorData(vectorData, Rectangle.Round(GetDotBounds(thumbBounds)), thumbAppearance, drawingTheme);
			}
		}
		
		public SliderStyle1() : base() { }
	}
}
