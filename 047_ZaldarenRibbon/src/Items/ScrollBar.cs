using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items
{
	/// <summary>
	/// The vertical scroll bar of a gallery: an up and a down button around a track with a thumb.
	/// A simple scroll bar (in-ribbon gallery) has the two buttons only. <see cref="Value"/> runs
	/// from 0 to <see cref="Maximum"/> less <see cref="LargeChange"/>.
	/// </summary>
	[ToolboxItem(false)]
	internal class ScrollBar : ParentWidgetBase
	{
		private const int ButtonHeight = 16;
		private const int ScrollAnimationTime = 100;

		private readonly ScrollButton upButton;
		private readonly ScrollButton downButton;
		private ScrollBarType scrollBarType = ScrollBarType.Normal;
		private int value;
		private int maximum;
		private int smallChange = 1;
		private int largeChange = 1;
		private int animationStart;
		private int animationTarget;

		/// <summary>Raised when <see cref="Value"/> changes.</summary>
		public event EventHandler ValueChanged;

		public ScrollBar()
		{
			upButton = new ScrollButton();
			upButton.GlyphType = GlyphType.UpArrow;
			upButton.Activate += (s, e) => AnimateScroll(-SmallChange);
			downButton = new ScrollButton();
			downButton.GlyphType = GlyphType.DownArrow;
			downButton.Activate += (s, e) => AnimateScroll(SmallChange);
			upButton.SetParent(this);
			downButton.SetParent(this);
		}

		protected internal override WidgetBase[] ExtraItems
		{
			get { return new WidgetBase[] { upButton, downButton }; }
		}

		public ScrollBarType ScrollBarType
		{
			get { return scrollBarType; }
			set
			{
				scrollBarType = value;
				upButton.ScrollBarType = value;
				downButton.ScrollBarType = value;
				InvalidateDrawing();
			}
		}

		public int Value
		{
			get { return value; }
			set
			{
				int v = Math.Max(0, Math.Min(value, MaximumValue));
				if (v != this.value)
				{
					this.value = v;
					UpdateButtons();
					InvalidateDrawing();
					ValueChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public int Maximum
		{
			get { return maximum; }
			set
			{
				maximum = Math.Max(0, value);
				UpdateButtons();
				InvalidateDrawing();
			}
		}

		public int SmallChange
		{
			get { return smallChange; }
			set { smallChange = value; }
		}

		public int LargeChange
		{
			get { return largeChange; }
			set
			{
				largeChange = Math.Max(1, value);
				UpdateButtons();
				InvalidateDrawing();
			}
		}

		private int MaximumValue
		{
			get { return Math.Max(0, maximum - largeChange); }
		}

		public Rectangle UpButtonBounds
		{
			get { return upButton.Bounds; }
		}

		public Rectangle DownButtonBounds
		{
			get { return downButton.Bounds; }
		}

		private Rectangle TrackBounds
		{
			get { return Rectangle.FromLTRB(Bounds.Left, upButton.Bounds.Bottom, Bounds.Right, downButton.Bounds.Top); }
		}

		private Rectangle ThumbBounds
		{
			get
			{
				Rectangle track = TrackBounds;
				if (maximum <= 0 || largeChange >= maximum || track.Height <= 0)
					return Rectangle.Empty;
				int height = Math.Max(8, track.Height * largeChange / maximum);
				int top = track.Top + (track.Height - height) * value / Math.Max(1, MaximumValue);
				return new Rectangle(track.X + 2, top, Math.Max(0, track.Width - 4), height);
			}
		}

		/// <summary>Scrolls by the given amount, animating the move where animation is allowed.</summary>
		public void AnimateScroll(int delta)
		{
			int target = Math.Max(0, Math.Min(value + delta, MaximumValue));
			if (target == value)
				return;
			animationStart = value;
			animationTarget = target;
			StartAnimation(ScrollAnimationTime, null);
		}

		protected internal override void OnAnimationTick(AnimationContext context, double progress)
		{
			Value = animationStart + (int)Math.Round((animationTarget - animationStart) * progress);
		}

		protected override void OnAnimationStopped(AnimationContext context)
		{
			Value = animationTarget;
			base.OnAnimationStopped(context);
		}

		private void UpdateButtons()
		{
			upButton.Enabled = value > 0;
			downButton.Enabled = value < MaximumValue;
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			return new Size(ButtonHeight, ButtonHeight * 2);
		}

		protected override void LayoutCore()
		{
			Rectangle b = Bounds;
			int buttonHeight = scrollBarType == ScrollBarType.Simple ? Math.Min(ButtonHeight, b.Height / 3) : Math.Min(ButtonHeight, b.Height / 2);
			upButton.Layout(new Rectangle(b.X, b.Y, b.Width, buttonHeight));
			downButton.Layout(new Rectangle(b.X, b.Y + buttonHeight, b.Width, buttonHeight));
			if (scrollBarType == ScrollBarType.Normal)
				downButton.Layout(new Rectangle(b.X, b.Bottom - buttonHeight, b.Width, buttonHeight));
		}

		protected override void DrawBackground(RenderingContext context)
		{
			if (scrollBarType == ScrollBarType.Normal)
			{
				using (Brush brush = new SolidBrush(context.Renderer.ColorTable.ScrollBarBackground))
					context.Graphics.FillRectangle(brush, Bounds);
			}
		}

		protected override void DrawForeground(RenderingContext context)
		{
			upButton.Draw(context);
			downButton.Draw(context);
			Rectangle thumb = ThumbBounds;
			if (scrollBarType == ScrollBarType.Normal && thumb != Rectangle.Empty)
			{
				context.Renderer.DrawStandaloneHighlight(context, thumb, 1.0, 0.0, DrawState.Normal);
			}
		}

		protected internal override void OnMouseDown(MouseEventArgs e)
		{
			if (!upButton.Bounds.Contains(e.Location) && !downButton.Bounds.Contains(e.Location) && TrackBounds.Contains(e.Location))
			{
				AnimateScroll(e.Y < ThumbBounds.Top ? -largeChange : largeChange);
				return;
			}
			base.OnMouseDown(e);
		}

	}
}
