/*
 * Hosts a ribbon widget tree inside a PopupWindow that it creates and links to itself, and works
 * out that window's screen bounds. All placement goes through PositionWindow. It runs when
 * measurement reports a new size, when FixedBounds is set, or when JustifyBounds changes. It
 * either uses fixed bounds, places a standalone popup at the origin, opens a sub-level popup
 * beside the justify rectangle, or opens a top-level popup below or above it, then clamps the
 * result into the constrain rectangle and records the side it opened toward. Showing and hiding
 * are passed to the popup window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Ribbon.Controls
{
	public class FloatingHostControl : SandRibbonControlBase
	{
		Form ownerForm;
		bool keyboardAccess;
		Rectangle justifyBounds, constrainBounds, fixedBounds;
		PopupJustificationType level;
		int breakOffset, breakSize;
        PopupWindow popupWindow;

		public override Form OwnerForm { get { return ownerForm; } }

		public FloatingHostControl(Form ownerForm, ParentWidgetBase rootWidget, PopupJustificationType level,
			Rectangle justifyBounds, Rectangle constrainBounds)
		{
			this.ownerForm = ownerForm;

			this.RootWidget = rootWidget;

			this.level = level;
			this.justifyBounds = justifyBounds;
			this.constrainBounds = constrainBounds;

            // Create the popup window that hosts this control
            this.popupWindow = new PopupWindow();
            // Back-link so the popup window knows which control it hosts.
            this.popupWindow.HostControl = this;

			if (ownerForm != null)
			{
                // Registering the popup as an owned form ties its lifetime and z-order to the
                // owner; with a null owner the popup stands alone.
                ownerForm.AddOwnedForm(this.popupWindow);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Swaps in an empty StripLayout so the control drops its reference to the original
				// widget tree before base disposal.
				this.RootWidget = new StripLayout();
			}

			base.Dispose(disposing);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// A null parent, meaning removal, is allowed; any parent other than a PopupWindow is
			// rejected.
			if (this.Parent != null && !(this.Parent is PopupWindow))
				throw new InvalidOperationException();
		}

		PopupAnimation showAnimation = PopupAnimation.System;

		public virtual void ShowWithAnimation()
		{
			// Popups opened from the keyboard always appear without animation, ignoring
			// ShowAnimation.
			if (this.KeyboardAccess)
				this.popupWindow.ShowWithAnimation(PopupAnimation.None);
			else
				this.popupWindow.ShowWithAnimation(this.ShowAnimation);
		}

		public void HideWithAnimation()
		{
			this.popupWindow.HideWithAnimation(this.HideAnimation);
		}

		protected override void SetDesiredSize(Size desiredSize)
		{
			// While fixed bounds are set, a new desired size does not move or resize the window.
			if (this.FixedBounds == Rectangle.Empty)
				PositionWindow();
		}

		void PositionWindow()
		{
			// Brings RootWidget.DesiredSize up to date before the branches below read it.
			this.MeasureIfNeeded();

			Point location;
			Size size;

			if (this.FixedBounds != Rectangle.Empty)
			{
				location = this.FixedBounds.Location;
				size = this.FixedBounds.Size;
			}
			else if (this.Level == PopupJustificationType.StandalonePopup)
			{
				// Standalone popups sit at the origin with their desired size and are not clamped
				// to the constrain rectangle.
				location = Point.Empty;
				size = this.RootWidget.DesiredSize;
			}
			else if (this.Level == PopupJustificationType.SubLevelPopup)
			{
				PositionSubLevelWindow(out location, out size);
			}
			else
			{
				PositionTopLevelWindowHorizontal(out location, out size);
			}

			this.popupWindow.Bounds = new Rectangle(location, size);
		}

		void PositionSubLevelWindow(out Point location, out Size size)
		{
			// The cast throws if RootWidget is not a Popup; the application-menu display-area
			// placement applies only when the host is a MainMenuItem.
			MainMenuItem button = ((Popup)this.RootWidget).PopupHost as MainMenuItem;

			if (button != null)
			{
				ApplicationMenu menu = button.GetPopupWidget() as ApplicationMenu;

				if (menu != null && menu.DisplayAreaVisible)
				{
					Rectangle displayBounds = menu.DisplayAreaBounds;

					// Estimate offset between button and display area
					Size buttonOffset = new Size(this.justifyBounds.Right - button.Bounds.Right, this.justifyBounds.Bottom - button.Bounds.Bottom);

					location = new Point(displayBounds.X + buttonOffset.Width + 1, displayBounds.Y + buttonOffset.Height + 1);

					// the - 4 accounts for the padding in the application menu render algorithm
					size = new Size(displayBounds.Width - 4, displayBounds.Height - 4);

					return;
				}
			}

			// Left-to-right submenus anchor at the justify rectangle's right edge; right-aligned
			// ones start at its left edge and subtract the width further down.
			if (this.RightToLeft == RightToLeft.Yes || this.RightAlignMenus)
				location = new Point(justifyBounds.X, justifyBounds.Y);
			else
				location = new Point(justifyBounds.Right, justifyBounds.Y);

			size = this.RootWidget.DesiredSize;

			// Example: constrain bottom 600, Y 500, height 150 leaves only 100, so Y moves to 450;
			// if that falls above the constrain top, the popup fills the whole constrain height.
			if (constrainBounds.Bottom - location.Y < size.Height)
			{
				location.Y = constrainBounds.Bottom - size.Height;

				if (location.Y < constrainBounds.Y)
				{
					location.Y = constrainBounds.Y;
					size.Height = constrainBounds.Height;
				}
			}

			if (size.Width > constrainBounds.Width)
				size.Width = constrainBounds.Width;

			if (this.RightToLeft == RightToLeft.Yes || this.RightAlignMenus)
			{
				location.X -= size.Width;
				this.popupProjection = PopupProjection.Left;

				if (location.X < constrainBounds.Left)
				{
					location.X = constrainBounds.Left;
					this.popupProjection = PopupProjection.Right;
				}
			}
			else
			{
				this.popupProjection = PopupProjection.Right;

				// When the popup overflows to the right, it flips to open leftward from the
				// justify rectangle's left edge.
				if (location.X + size.Width > constrainBounds.Right)
				{
					location.X = justifyBounds.X - size.Width;
					this.popupProjection = PopupProjection.Left;
				}
			}
		}

		private PopupProjection popupProjection = PopupProjection.Unknown;
		/// <summary>
		/// Side the popup last opened toward; it stays Unknown until sub-level or top-level
		/// placement runs.
		/// </summary>
		public PopupProjection Projection { get { return this.popupProjection;}}

		public Rectangle FixedBounds
		{
			set
			{
				this.fixedBounds = value;
				PositionWindow();
			}
			get { return this.fixedBounds; }
		}

		protected internal override Color DefaultTextColor
		{
			get { return WorkingRenderer.ColorTable.PopupText; }
		}

        public PopupWindow PopupWindow {
            get { return this.popupWindow; }
        }

		void PositionTopLevelWindowHorizontal(out Point location, out Size size)
		{
			Popup realPopup = (Popup)this.RootWidget;

			if (this.RightToLeft == RightToLeft.Yes || this.RightAlignMenus)
				location = new Point(justifyBounds.Right + 1, justifyBounds.Bottom);
			else
				location = new Point(justifyBounds.X, justifyBounds.Bottom);

			size = this.RootWidget.DesiredSize;

			// Compute spaces above and below
			int bottomSpace = constrainBounds.Bottom - location.Y;
			// location.Y is the justify rectangle's bottom, so topSpace is measured from its top;
			// for justify Y 100, height 20 and constrain top 0, topSpace is 100.
			int topSpace = location.Y - justifyBounds.Height - constrainBounds.Y;

			// First pass horizontal, chose vertical position
			breakSize = justifyBounds.Width;

			// Opens below if the full height fits there. Otherwise it opens above only when there
			// is strictly more room above, and either way the height is cut to the available
			// space.
			if (bottomSpace >= size.Height)
			{
				this.popupProjection = PopupProjection.Bottom;
			}
			else if (topSpace > bottomSpace)
			{
				location.Y -= justifyBounds.Height;

				if (size.Height > topSpace)
					size.Height = topSpace;

				location.Y -= size.Height;

				// Context menus opened above are shifted down one pixel.
				if (this.IsContextMenu)
					location.Y += 1;

				this.popupProjection = PopupProjection.Top;
			}
			else
			{
				if (size.Height > bottomSpace)
					size.Height = bottomSpace;

				this.popupProjection = PopupProjection.Bottom;
			}

			// Horizontal constraint
			if (size.Width > constrainBounds.Width)
				size.Width = constrainBounds.Width;

			if (this.RightToLeft == RightToLeft.Yes || this.RightAlignMenus)
			{
				location.X -= size.Width;

				if (location.X < constrainBounds.Left)
				{
					// breakOffset records how far the popup was pushed sideways to fit. Example,
					// left to right: X 900, width 200, constrain right 1000 gives breakOffset 100
					// and X 800.
					breakOffset = constrainBounds.Left - location.X;
					location.X = constrainBounds.Left;
				}
			}
			else
			{
				if (location.X + size.Width > constrainBounds.Right)
				{
					breakOffset = location.X - (constrainBounds.Right - size.Width);
					location.X = constrainBounds.Right - size.Width;
				}
			}
		}

        bool IsContextMenu
        {
            // A context menu is recognised by an empty justify size, meaning a point anchor rather
            // than a button.
            get { return this.justifyBounds.Size == Size.Empty; }
        }

        /// <summary>
        /// The system right-aligned-menus setting is treated like right-to-left layout in both
        /// placement methods.
        /// </summary>
        bool RightAlignMenus { get { return SystemInformation.RightAlignedMenus; } }


		internal PopupJustificationType Level
		{
			get { return this.level; }
		}

		public Rectangle JustifyBounds
		{
			set
			{
				// Unlike FixedBounds, which repositions on every set, this setter repositions only
				// when the value actually changes.
				if (value != this.justifyBounds)
				{
					this.justifyBounds = value;
					PositionWindow();
				}
			}
			get { return this.justifyBounds; }
		}

		public Rectangle ConstrainBounds
		{
			get { return this.constrainBounds; }
		}


		public PopupAnimation ShowAnimation
		{
			get { return this.showAnimation; }
			set { this.showAnimation = value; }
		}

		PopupAnimation hideAnimation = PopupAnimation.System;

		public PopupAnimation HideAnimation
		{
			get { return this.hideAnimation; }
			set { this.hideAnimation = value; }
		}

		public bool KeyboardAccess
		{
			get { return this.keyboardAccess; }
			set { this.keyboardAccess = value; }
		}

		protected override bool ShowMnemonics
		{
			// Mnemonics also show whenever the popup was opened from the keyboard.
			get { return base.ShowMnemonics || this.KeyboardAccess; }
		}
	}
}
