/*
 * Draws a banner strip across the top of the table, 50 px tall and as wide as the table's client
 * area. It shows the marquee text on the left and, when the marquee's button is visible, a 130 px
 * pill-shaped button zone on the right. The layer cannot be moved or selected. It tracks whether
 * the mouse is over the padded button area, repaints only when that changes, and runs the button's
 * action on a click inside it. Each paint draws background, bottom border, text, then button, in
 * that order.
 */
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Font = System.Drawing.Font;

namespace Zaldaren.ContentLibrary.View.Internal
{
	internal sealed class MarqueeLayer : Layer
	{
		private static readonly Color BackgroundColor = ColorTranslator.FromHtml( "#FEFCE8" );
		private static readonly Color BorderColor = ColorTranslator.FromHtml( "#DDE3E7" );
		private static readonly Color TextColor = ColorTranslator.FromHtml( "#888136" );

		/// <summary>
		/// Public so other layout code can reserve this much space for the banner.
		/// </summary>
		public const int HeightPixels = 50;

		private const int ButtonWidthPixels = 130;
		private const int PaddingPixels = 10;

		/// <summary>
		/// Remembered between events so a mouse move repaints only when the hover state flips.
		/// </summary>
		private bool isMouseOverButton;

		private readonly Table table;
		private readonly IMarquee marquee;

		public override RectangleF Location
		{
			get { return new RectangleF( PointF.Empty, new SizeF( StageSize.Width, HeightPixels ) ); }
		}

		protected override SizeF StageSize
		{
			get { return table.ClientSize; }
		}

		public override bool CanMove
		{
			get { return false; }
		}

		public override bool CanSelect
		{
			get { return false; }
		}

		private RectangleF Bounds
		{
			get { return Location; }
		}

		private RectangleF TextBounds
		{
			// When the button shows, the text area gives up the button's width on the right so the
			// text does not run under the button.
			get { return marquee.Button.Visible ? Bounds.TrimRight( (int) Math.Ceiling( ButtonBounds.Width ) ) : Bounds; }
		}

		private RectangleF ButtonBounds
		{
			// Trace for an 800 px wide table: the button zone is x 670 to 800 over the full 50 px
			// height. Padding turns it into 680 to 790 by 10 to 40.
			get { return RectangleF.FromLTRB( Bounds.Right - ButtonWidthPixels, Bounds.Top, Bounds.Right, Bounds.Bottom ); }
		}

		public MarqueeLayer( Table table, IMarquee marquee )
		{
			this.table = table;
			this.marquee = marquee;
		}

		protected override void OnPaint( PaintLayerEventArgs paintLayerEventArgs )
		{
			base.OnPaint( paintLayerEventArgs );

			PaintBackground( paintLayerEventArgs );
			PaintBorder( paintLayerEventArgs );
			PaintText( paintLayerEventArgs );
			PaintButton( paintLayerEventArgs );
		}

		protected override void OnMouseMove( MouseEventArgs mouseEventArgs )
		{
			base.OnMouseMove( mouseEventArgs );

			var wasMouseOverButton = isMouseOverButton;
			// Hit-testing uses the padded rectangle, so the 10 px margin around the drawn pill
			// does not count as the button.
			isMouseOverButton = Pad( ButtonBounds ).Contains( mouseEventArgs.Location );

			if ( wasMouseOverButton != isMouseOverButton )
			{
				// The whole table is invalidated because this layer draws into the table's
				// surface.
				table.Invalidate();
			}
		}

		protected override void OnMouseDown( MouseEventArgs mouseEventArgs )
		{
			base.OnMouseDown( mouseEventArgs );

			// Recomputed here because a click can arrive without a mouse move that would have
			// updated the flag.
			isMouseOverButton = Pad( ButtonBounds ).Contains( mouseEventArgs.Location );

			if ( isMouseOverButton && marquee.Button.Visible )
			{
				// Clicks reach the banner layer whether or not the button is shown; only a shown
				// button runs.
				marquee.Button.ExecuteAsync().ForceExceptionsToForeground();
			}
		}

		private void PaintBackground( PaintLayerEventArgs paintLayerEventArgs )
		{
			using ( var brush = new SolidBrush( BackgroundColor ) )
			{
				paintLayerEventArgs.Graphics.FillRectangle( brush, Location );
			}
		}

		private static void PaintBorder( PaintLayerEventArgs paintLayerEventArgs )
		{
			using ( var pen = new Pen( BorderColor ) )
			{
				// Only the bottom edge is drawn, as a single line separating the banner from the
				// items below it.
				paintLayerEventArgs.Graphics.DrawLine( pen, paintLayerEventArgs.Bounds.Left, paintLayerEventArgs.Bounds.Bottom, paintLayerEventArgs.Bounds.Right, paintLayerEventArgs.Bounds.Bottom );
			}
		}

		private void PaintText( PaintLayerEventArgs paintLayerEventArgs )
		{
			var bounds = Pad( TextBounds );

			using ( var font = new DeviceIndependentFont( MetroTheme.SemiLightFontname, 14f, FontStyle.Regular, GraphicsUnit.Pixel, 1, synthesizeBold: true ) )
			using ( var format = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoClip, Trimming = StringTrimming.EllipsisCharacter } )
			{
				paintLayerEventArgs.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

				using ( Brush brush = new SolidBrush( TextColor ) )
				{
					paintLayerEventArgs.Graphics.DrawString( marquee.Text, font, brush, bounds, format );
				}
			}
		}

		private void PaintButton( PaintLayerEventArgs paintLayerEventArgs )
		{
			if (!marquee.Button.Visible)
			{
				return;
			}

			// The graphics state is saved and restored in finally, so antialiasing and the text
			// hint do not carry over into layers painted afterwards.
			var resetToGraphicsState = paintLayerEventArgs.Graphics.Save();
			try
			{
				paintLayerEventArgs.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

				var bounds = Pad( ButtonBounds );
				// The corner radius is half the padded height, 15 px for the 30 px tall pill, so
				// the ends are fully round.
				using ( var path = bounds.CreateRoundedRectanglePath( bounds.Height * 0.5f ) )
				{
					// Hovering fills the pill with the text colour, and the label below switches
					// to the background colour, inverting the button. Otherwise only a 1 px
					// outline is drawn.
					if ( IsHover && isMouseOverButton )
					{
						using ( Brush brush = new SolidBrush( TextColor ) )
						{
							paintLayerEventArgs.Graphics.FillPath( brush, path );
						}
					}
					else
					{
						using ( var pen = new Pen( TextColor, 1f ) )
						{
							paintLayerEventArgs.Graphics.DrawPath( pen, path );
						}
					}
				}

				using ( var font = new DeviceIndependentFont( MetroTheme.SemiLightFontname, 14f, FontStyle.Regular, GraphicsUnit.Pixel, 1, synthesizeBold: true ) )
				using ( var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoClip, Trimming = StringTrimming.EllipsisCharacter } )
				{
					paintLayerEventArgs.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

					using ( Brush brush = new SolidBrush( IsHover && isMouseOverButton ? BackgroundColor : TextColor ) )
					{
						paintLayerEventArgs.Graphics.DrawString( marquee.Button.Text, font, brush, Rectangle.Ceiling(bounds), format );
					}
				}
			}
			finally
			{
				paintLayerEventArgs.Graphics.Restore( resetToGraphicsState );
			}
		}

		private static RectangleF Pad( RectangleF bounds )
		{
			// Inflating by a negative amount shrinks the rectangle 10 px on every side, so the
			// width and height each lose 20 px.
			var padded = bounds;
			padded.Inflate( -PaddingPixels, -PaddingPixels );
			return padded;
		}
	}
}
