using System;
using System.Drawing;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Specialized;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items.Containers.Strips
{
	/// <summary>
	/// Scrolls contents horizontally or vertically within a strip using buttons at the sides.
	/// </summary>
	public class ScrollableStripLayout : StripLayout
	{
		#region Constructors/Destructor

		/// <summary>
		/// Instantiates a new instance of the <see cref="ScrollableStripLayout"/> class.
		/// </summary>
		internal ScrollableStripLayout()
		{
			// Content must extend past the bounds so that the viewport offset can scroll it into
			// view.
			this.ClipOverflow = false;

			leftButton = new GlyphButton();
			leftButton.GlyphType = GlyphType.LeftArrow;
			leftButton.SetParent(this);
			leftButton.Activate += OnScrollButtonActivate;
			// Both buttons start hidden and appear only once layout finds the content wider than
			// the strip.
			leftButton.Visible = false;
			leftButton.AccessibleName = "Scroll Left/Up";

			rightButton = new GlyphButton();
			rightButton.GlyphType = GlyphType.RightArrow;
			rightButton.SetParent(this);
			rightButton.Activate += OnScrollButtonActivate;
			rightButton.Visible = false;
			rightButton.AccessibleName = "Scroll Right/Down";
		}

		#endregion

		#region Protected Methods/Properties

		/// <summary>
		/// Gets or sets the direction in which the strip is laid out.
		/// </summary>
		public override LayoutDirection LayoutDirection
		{
			get
			{
				return base.LayoutDirection;
			}
			set
			{
				base.LayoutDirection = value;

				// update the scroll buttons to reflect the new axis
				leftButton.GlyphType = LayoutDirection == LayoutDirection.Horizontal ? GlyphType.LeftArrow : GlyphType.UpArrow;
				rightButton.GlyphType = LayoutDirection == LayoutDirection.Horizontal ? GlyphType.RightArrow : GlyphType.DownArrow;
			}
		}

		/// <summary>
		/// Invoked as part of the animation tick.
		/// </summary>
		/// <param name="context">The animation context describing the animation state.</param>
		/// <param name="progress">The current percentage progress through the animation.</param>
		/// <remarks>
		/// Moves the scrolling context to the next position in the animation.
		/// </remarks>
		protected internal override void OnAnimationTick(AnimationContext context, double progress)
		{
			// compute the next position to jump towards.
			int animationPathLength = this.animationFinishScroll - this.animationStartScroll;
			// Linear interpolation: from 0 to 200 at progress 0.25 gives 50.
			int currentScroll = this.animationStartScroll + (int)(animationPathLength * progress);

			// Both axes get the same value; EnsureValidViewportOffset keeps the layout axis and
			// zeroes the other.
			if (leftButton.Visible || rightButton.Visible)
				ViewportOffset = EnsureValidViewportOffset(new Point(currentScroll, currentScroll));
		}

		/// <summary>
		/// Raised when the currently running animation has terminated.
		/// </summary>
		/// <param name="context">The animation context for the now defunct animation.</param>
		/// <remarks>
		/// This method ensures that the animation has left the control in the right place.
		/// </remarks>
		protected override void OnAnimationStopped(AnimationContext context)
		{
			// if the strip is scrolled, we jump to the final resting place to clean up.
			if (leftButton.Visible || rightButton.Visible)
				ViewportOffset = EnsureValidViewportOffset(new Point(this.animationFinishScroll, this.animationFinishScroll));
		}
		#endregion

		#region Internal Methods/Properties

		internal void AnimateScroll(int scrollAmount)
		{
			// figure out where we are, and if we already have a destination in mind
			int currentScrollPosition = this.LayoutDirection == LayoutDirection.Horizontal ? ViewportOffset.X : ViewportOffset.Y;
			// When an animation is already running, the new scroll chains from its target, so
			// repeated clicks add up instead of restarting from the current position.
			this.animationStartScroll = this.IsAnimating ? animationFinishScroll : currentScrollPosition;

			this.animationFinishScroll = this.animationStartScroll;
			this.animationFinishScroll += scrollAmount;

			// run animations towards that goal
			StartAnimation(SandRibbonOptions.ScrollAnimationTime);
		}

		/// <summary>
		/// Handles clicking on the scroll buttons.
		/// </summary>
		private void OnScrollButtonActivate(object sender, EventArgs e)
		{
			// Scrolls by a page less 22 pixels, twice the 11 pixel button size; a 300 wide strip
			// scrolls 278.
			int amount = this.LayoutDirection == LayoutDirection.Horizontal ? this.Bounds.Width - 22 : this.Bounds.Height - 22;

			if (this.LayoutDirection == LayoutDirection.Horizontal)
			{
				// In right-to-left layout the button roles swap, so the right button moves toward
				// offset 0.
				if ((RightToLeft && sender == rightButton) || (!RightToLeft && sender == leftButton))
					AnimateScroll(-amount);
				else
					AnimateScroll(amount);
			}
			else
			{
				AnimateScroll(sender == rightButton ? amount : -amount);
			}
		}

		/// <summary>
		/// Override to return any visible extra items.
		/// </summary>
		protected internal override WidgetBase[] ExtraItems
		{
			get
			{
				return new WidgetBase[] { leftButton, rightButton };
			}
		}

		/// <summary>
		/// Gets the best size of the item along the axis of its layout.
		/// </summary>
		/// <returns>The Best fit size of the item.</returns>
		internal virtual int GetDesiredExtent()
		{
			return LayoutDirection == LayoutDirection.Horizontal ? this.DesiredSize.Width : this.DesiredSize.Height;
		}

		/// <summary>
		/// Handles the addition of the widget to the specified host control.
		/// </summary>
		/// <param name="hostControl">The host control being modified.</param>
		/// <exception cref="InvalidOperationException">
		/// Thrown if the widget is already contained by a host control.
		/// </exception>
		protected override void OnAddedToHost(SandRibbonControlBase hostControl)
		{
			base.OnAddedToHost(hostControl);
			// A newly hosted strip starts unscrolled with hidden buttons until layout decides
			// otherwise.
			DisableScrolling();
		}

		/// <summary>
		/// Disables scrolling, for instance while in design mode, or if all the widget's items are
		/// visible without scrolling.
		/// </summary>
		/// <remarks>
		/// In this mode, the scroll buttons are hidden, and the viewport is always at the
		/// origin.
		/// </remarks>
		private void DisableScrolling()
		{
			// viewport must be at origin
			ViewportOffsetCore = Point.Empty;

			// scroll buttons are hidden
			leftButton.Visible = false;
			rightButton.Visible = false;
		}

		/// <summary>
		/// Measures all of the items contained by the widget along the layout axis.
		/// </summary>
		/// <param name="context">The context to use for measurement.</param>
		/// <returns>Returns the measurement requested.</returns>
		protected override Size MeasureCore(RenderingContext context)
		{
			return base.MeasureCore(context);
		}

		/// <summary>
		/// Lays out the widget.
		/// </summary>
		protected override void LayoutCore()
		{
			base.LayoutCore();
			EnableScrollingIfNecessary();
		}

		/// <summary>
		/// Determines whether scrolling is enabled.
		/// </summary>
		protected virtual bool IsScrollingEnabled()
		{
			return true;
		}

		/// <summary>
		/// Causes scrolling to be enabled if necessary.
		/// </summary>
		internal void EnableScrollingIfNecessary()
		{
			// Cached so that the button availability and offset clamping that follow use the same
			// extent as this layout pass.
			desiredExtent = GetDesiredExtent();

			// figure out whether scrolling is even enabled.
			int actualExtent = this.LayoutDirection == LayoutDirection.Horizontal ? Bounds.Width : Bounds.Height;
			// Scrolling is off when the content fits, in the designer, or when a subclass disables
			// it; the viewport then covers the full bounds.
			if (desiredExtent <= actualExtent || DesignMode || !IsScrollingEnabled())
			{
				DisableScrolling();
				ViewportBoundsCore = Bounds;
			}
			else
			{
				// scroll thigns are enabled, so we need to allocate space for the left and right buttons
				if (LayoutDirection == LayoutDirection.Horizontal)
				{
					// Buttons are placed at both ends first; UpdateButtonAvailability then shows
					// only the useful ones and shrinks the viewport to match.
					leftButton.Layout(new Rectangle(Bounds.X, Bounds.Y, SCROLLBUTTONWIDTH, Bounds.Height));
					rightButton.Layout(new Rectangle(Bounds.Right - SCROLLBUTTONWIDTH, Bounds.Y, SCROLLBUTTONWIDTH, Bounds.Height));
				}
				else
				{
					leftButton.Layout(new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, SCROLLBUTTONWIDTH));
					rightButton.Layout(new Rectangle(Bounds.X, Bounds.Bottom - SCROLLBUTTONWIDTH, Bounds.Width, SCROLLBUTTONWIDTH));
				}

				UpdateButtonAvailability();
				// Re-clamps the offset, since a resize may leave the old offset past the new
				// maximum.
				ViewportOffset = EnsureValidViewportOffset(ViewportOffset);
			}
		}

		/// <summary>
		/// Updates which of the scroll buttons are available to be displayed.
		/// </summary>
		private void UpdateButtonAvailability()
		{
			// compute what is available beyond the two scroll buttons and inside the bounds.
			Rectangle updatedBounds = Bounds;

			if (this.LayoutDirection == LayoutDirection.Horizontal)
			{
				// hide any buttons which would result in the viewport moving out of bounds
				leftButton.Enabled = RightToLeft ? ViewportOffset.X < (desiredExtent - Bounds.Width) : ViewportOffset.X > 0;
				rightButton.Enabled = RightToLeft ? ViewportOffset.X > 0 : ViewportOffset.X < (desiredExtent - Bounds.Width);

				// make space for any buttons that will be showing
				if (leftButton.Enabled)
				{
					updatedBounds.Offset(leftButton.Bounds.Width, 0);
					updatedBounds.Width -= leftButton.Bounds.Width;
				}

				if (rightButton.Enabled)
				{
					updatedBounds.Width -= rightButton.Bounds.Width;
				}
			}
			else
			{
				// hide buttons that would result in the viewport moving out of the available bounds
				leftButton.Enabled = ViewportOffset.Y > 0;
				// The vertical check measures against the layout rectangle height rather than the
				// bounds height used horizontally.
				rightButton.Enabled = ViewportOffset.Y < (desiredExtent - GetLayoutRectangle().Height);

				// make space for any buttons that will be showing
				if (leftButton.Enabled)
				{
					updatedBounds.Offset(0, leftButton.Bounds.Height);
					updatedBounds.Height -= leftButton.Bounds.Height;
				}

				if (rightButton.Enabled)
				{
					updatedBounds.Height -= rightButton.Bounds.Height;
				}
			}

			// we need to redraw, because left/right buttons may have changed availability.
			leftButton.Visible = leftButton.Enabled;
			rightButton.Visible = rightButton.Enabled;
			ViewportBoundsCore = updatedBounds;
		}

		/// <summary>
		/// Ensures that the viewport offset is valid.
		/// </summary>
		/// <param name="offset">The offset to set and adjust.</param>
		/// <returns>The updated offset.</returns>
		/// <remarks>
		/// This method clamps the offset to the range of available data, which prevents overscrolling
		/// past the initial element, and also prevents scrolling past the end if everything
		/// fits at once.
		/// </remarks>
		private Point EnsureValidViewportOffset(Point offset)
		{
			if (LayoutDirection == LayoutDirection.Horizontal)
			{
				// Capped at extent minus visible width, then floored at 0, so content narrower
				// than the view clamps to 0; for extent 500 and width 300 the range is 0 to 200.
				offset.X = Math.Min(offset.X, desiredExtent - GetLayoutRectangle().Width);
				offset.X = Math.Max(offset.X, 0);
				offset.Y = 0;
			}
			else
			{
				offset.Y = Math.Min(offset.Y, desiredExtent - GetLayoutRectangle().Height);
				offset.Y = Math.Max(offset.Y, 0);
				offset.X = 0;
			}

			return offset;
		}

		/// <summary>
		/// Make sure the given child widget is visible.
		/// </summary>
		/// <param name="child">The child widget to examine.</param>
		/// <exception cref="ArgumentNullException">
		/// Thrown if the child is <see langword="null"/>.
		/// </exception>
		/// <remarks>
		/// This method ensures that child is visible by reference to its bounds.  If the child's
		/// bounds are outside of the visible viewport bounds, then the viewport is scrolled to
		/// that the child widget is completely present.
		/// </remarks>
		public override void EnsureChildVisible(WidgetBase child)
		{
			if (child == null)
				throw new ArgumentNullException("child");

			// nothing to do when the strip is not scrolling
			if (!leftButton.Visible && !rightButton.Visible)
				return;

			// scroll buttons calling this during layout.
			if (ExcludedFromScrollableViewport(child))
				return;

			// determine if the widget is visible within the viewport
			Rectangle bounds = child.Bounds;

			if (this.LayoutDirection == LayoutDirection.Horizontal)
			{
				// move into layout space
				bounds.Offset(-Bounds.X, -Bounds.Y);

				// handle rtl case
				if (RightToLeft)
				{
					if (bounds.X < (ViewportBoundsCore.Left - ViewportOffset.X))
					{
						ViewportOffset = EnsureValidViewportOffset(new Point(ViewportBoundsCore.Left - bounds.X, ViewportOffset.Y));
						return;
					}
					else if (bounds.Right > (ViewportBoundsCore.Right - ViewportOffset.X))
					{
						ViewportOffset = EnsureValidViewportOffset(new Point(ViewportBoundsCore.Right - bounds.Right, ViewportOffset.Y));
						return;
					}
				}
				else
				{
					// Reveals a hidden right edge first; a child wider than the viewport ends up
					// aligned to its right edge.
					if (bounds.Right > (ViewportBoundsCore.Right + ViewportOffset.X))
					{
						ViewportOffset = EnsureValidViewportOffset(new Point(bounds.Right - ViewportBoundsCore.Right, ViewportOffset.Y));
						return;
					}
					else if (bounds.X < (ViewportOffset.X + ViewportBoundsCore.Left))
					{
						ViewportOffset = EnsureValidViewportOffset(new Point(bounds.X - ViewportBoundsCore.Left, ViewportOffset.Y));
						return;
					}
				}
			}
			else
			{
				// move into layout space
				bounds.Offset(-ViewportBoundsCore.X, -ViewportBoundsCore.Y);

				if (bounds.Bottom > (ViewportBoundsCore.Height + ViewportOffset.Y))
				{
					ViewportOffset = EnsureValidViewportOffset(new Point(ViewportOffset.X, bounds.Bottom - ViewportBoundsCore.Height));
					return;
				}
				else if (bounds.Y < ViewportOffset.Y)
				{
					ViewportOffset = EnsureValidViewportOffset(new Point(ViewportOffset.X, bounds.Y));
					return;
				}
			}

		}

		/// <summary>
		/// Gets or sets the amount by which the viewport is offset into the content area.
		/// </summary>
		private Point ViewportOffset
		{
			get
			{
				return ViewportOffsetCore;
			}
			set
			{
				// set the value and ensure that the button states are correct.
				if (value != ViewportOffsetCore)
				{
					ViewportOffsetCore = value;
					UpdateButtonAvailability();
				}
			}
		}

		/// <summary>
		/// Determines whether the specified widget is excluded from the scrollable viewport.
		/// </summary>
		/// <param name="item">The item to validate.</param>
		/// <returns>
		/// Returns <see langword="true"/> if the specified widget is excluded, otherwise returns <see langword="false"/>.
		/// </returns>
		protected override bool ExcludedFromScrollableViewport(WidgetBase item)
		{
			return (item == leftButton || item == rightButton);
		}

		/// <summary>
		/// Draws the foreground content region that never moves.
		/// </summary>
		/// <param name="context">The context to draw in.</param>
		/// <remarks>
		/// This method ensures that the scroll buttons are always drawn, and always in the correct place.
		/// </remarks>
		protected override void DrawFixedForeground(RenderingContext context)
		{
			// The buttons are drawn in the fixed layer, so they stay put while the content scrolls
			// underneath.
			foreach (WidgetBase item in ExtraItems)
			{
				if (item.Visible)
					item.Draw(context);
			}
		}
		#endregion

		#region Private Fields

		// buttons to move left and right
		private GlyphButton leftButton;
		private GlyphButton rightButton;
		/// <summary>
		/// Also the height of each button in vertical layout.
		/// </summary>
		private const int SCROLLBUTTONWIDTH = 11;

		// the position at which the animation started scrolling
		private int animationStartScroll;
		// the position at which the animation will finish scrolling
		private int animationFinishScroll;

		// remember the last calculated desired extent so that we can tell whether scrolling is enabled later.
		private int desiredExtent;
		#endregion
	}
}
