using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items
{
	/// <summary>
	/// A horizontal slider with a minus glyph on the near end and a plus glyph on the far end
	/// (each steps the value by <see cref="SmallChange"/>, at least 1), and a thumb between them
	/// that the user drags or clicks to.
	/// </summary>
	[ToolboxItem(true)]
	public class Slider : Label
	{
		private const int GlyphWidth = 16;
		private const int ThumbWidth = 6;

		private int minimum;
		private int maximum = 100;
		private int value;
		private int smallChange = 1;
		private bool dragging;

		/// <summary>Raised when <see cref="Value"/> changes.</summary>
		public event EventHandler ValueChanged;

		public Slider()
		{
		}

		[Category("Behavior")]
		[DefaultValue(0)]
		public int Minimum
		{
			get { return minimum; }
			set
			{
				minimum = value;
				if (maximum < minimum)
					maximum = minimum;
				Value = this.value;
				InvalidateDrawing();
			}
		}

		[Category("Behavior")]
		[DefaultValue(100)]
		public int Maximum
		{
			get { return maximum; }
			set
			{
				maximum = value;
				if (minimum > maximum)
					minimum = maximum;
				Value = this.value;
				InvalidateDrawing();
			}
		}

		[Category("Behavior")]
		[DefaultValue(1)]
		public int SmallChange
		{
			get { return smallChange; }
			set { smallChange = value; }
		}

		/// <summary>Gets or sets the value, kept between <see cref="Minimum"/> and <see cref="Maximum"/>.</summary>
		[Category("Behavior")]
		[DefaultValue(0)]
		public int Value
		{
			get { return value; }
			set
			{
				int v = Math.Max(minimum, Math.Min(maximum, value));
				if (v != this.value)
				{
					this.value = v;
					InvalidateDrawing();
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			ValueChanged?.Invoke(this, e);
		}

		/// <summary>Steps the value down.</summary>
		protected virtual void ZoomOut()
		{
			Value -= Math.Max(1, smallChange);
		}

		/// <summary>Steps the value up.</summary>
		protected virtual void ZoomIn()
		{
			Value += Math.Max(1, smallChange);
		}

		protected override Size MeasureContent()
		{
			return new Size(120, GlyphWidth);
		}

		private Rectangle MinusBounds
		{
			get
			{
				Rectangle b = ContentBounds;
				return new Rectangle(b.X, b.Y + b.Height / 2 - GlyphWidth / 2, GlyphWidth, GlyphWidth);
			}
		}

		private Rectangle PlusBounds
		{
			get
			{
				Rectangle b = ContentBounds;
				return new Rectangle(b.Right - GlyphWidth, b.Y + b.Height / 2 - GlyphWidth / 2, GlyphWidth, GlyphWidth);
			}
		}

		private Rectangle TrackBounds
		{
			get
			{
				Rectangle b = ContentBounds;
				return Rectangle.FromLTRB(b.X + GlyphWidth + ThumbWidth / 2, b.Y, b.Right - GlyphWidth - ThumbWidth / 2, b.Bottom);
			}
		}

		private Rectangle ThumbBounds
		{
			get
			{
				Rectangle track = TrackBounds;
				int range = Math.Max(1, maximum - minimum);
				int x = track.X + (track.Width * (value - minimum) / range);
				return new Rectangle(x - ThumbWidth / 2, track.Y + track.Height / 2 - 6, ThumbWidth, 12);
			}
		}

		private int ValueAt(int x)
		{
			Rectangle track = TrackBounds;
			if (track.Width <= 0)
				return value;
			return minimum + (int)Math.Round((double)(x - track.X) * (maximum - minimum) / track.Width);
		}

		/// <summary>Whether a tick marks the middle of the track (the zoom slider's actual size).</summary>
		public bool ShowMarker { get; set; }

		protected override void DrawContent(RenderingContext context, DrawState state)
		{
			if (ContentBounds == Rectangle.Empty)
				return;
			DrawMinusGlyph(context, MinusBounds);
			DrawPlusGlyph(context, PlusBounds);
			Rectangle track = TrackBounds;
			using (Pen pen = new Pen(context.Renderer.ColorTable.SeparatorDark))
			{
				context.Graphics.DrawLine(pen, track.Left, track.Y + track.Height / 2, track.Right, track.Y + track.Height / 2);
				if (ShowMarker)
				{
					int middle = track.X + track.Width / 2;
					context.Graphics.DrawLine(pen, middle, track.Y + track.Height / 2 - 4, middle, track.Y + track.Height / 2 + 4);
				}
			}
			DrawSliderGlyph(context, ThumbBounds);
		}

		protected virtual void DrawMinusGlyph(RenderingContext context, Rectangle bounds)
		{
			using (Brush brush = new SolidBrush(context.Renderer.ColorTable.RibbonText))
				context.Graphics.FillRectangle(brush, bounds.X + 4, bounds.Y + bounds.Height / 2 - 1, bounds.Width - 8, 2);
		}

		protected virtual void DrawPlusGlyph(RenderingContext context, Rectangle bounds)
		{
			using (Brush brush = new SolidBrush(context.Renderer.ColorTable.RibbonText))
			{
				context.Graphics.FillRectangle(brush, bounds.X + 4, bounds.Y + bounds.Height / 2 - 1, bounds.Width - 8, 2);
				context.Graphics.FillRectangle(brush, bounds.X + bounds.Width / 2 - 1, bounds.Y + 4, 2, bounds.Height - 8);
			}
		}

		protected virtual void DrawSliderGlyph(RenderingContext context, Rectangle bounds)
		{
			context.Renderer.DrawStandaloneHighlight(context, bounds, 1.0, dragging ? 1.0 : 0.0, DrawState.Normal);
		}

		protected internal override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			if (MinusBounds.Contains(e.Location))
				ZoomOut();
			else if (PlusBounds.Contains(e.Location))
				ZoomIn();
			else if (ContentBounds.Contains(e.Location))
			{
				dragging = true;
				Value = ValueAt(e.X);
			}
		}

		protected internal override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragging && e.Button == MouseButtons.Left)
				Value = ValueAt(e.X);
		}

		protected internal override void OnMouseUp(MouseEventArgs e)
		{
			dragging = false;
			InvalidateDrawing();
			base.OnMouseUp(e);
		}

		protected internal override void OnMouseLostCapture()
		{
			dragging = false;
			base.OnMouseLostCapture();
		}
	}
}
