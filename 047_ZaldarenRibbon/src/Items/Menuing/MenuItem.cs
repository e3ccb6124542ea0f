/*
 * Renders one entry of a popup menu and turns input on it into either activating the item or
 * opening its child popup. It measures its label and optional shortcut, then paints the hot
 * highlight, any group separator, the image or check mark, and a sub-menu arrow. Child items live
 * in a popup that is created on first access, so ShowSubMenuIndicator, Items and the accessibility
 * state all go through that lazy getter. Mouse and keyboard actions reach the running menu through
 * MenuLoopController.ActiveLooper. A mouse press queues an open command on that looper, and a
 * release activates the item. With EnableParentActivation set, the item splits into an activating
 * body and a DROPDOWNWIDTH-wide arrow strip that opens the popup.
 */
namespace Zaldaren.Ribbon.Items.Menuing
{
	using System;
	using System.ComponentModel;
	using System.Drawing;

	using Zaldaren.Ribbon.Design;
	using Zaldaren.Ribbon.Items.Containers;
	using Zaldaren.Ribbon.Items.Specialized;
	using Zaldaren.Ribbon.Rendering;
	using Zaldaren.Ribbon.Resources;
	using Microsoft.Win32;

	[
	Designer(typeof(MenuItemDesigner)),
	Description("Menu Item"),
	]
	public class MenuItem : WidgetBase, IPopupWidgetHost
	{
		/// <summary>
		/// Loaded once for the type from the embedded resource and shared by every instance. It is
		/// drawn in place of Image when the item is Checked and has no image of its own.
		/// </summary>
		private static Image checkImage = Image.FromStream(typeof(MenuItem).Assembly.GetManifestResourceStream("Zaldaren.Ribbon.Resources.check.png"));

		private bool @checked;
		private Popup popupWidget;
		private bool beginGroup;
		private bool showShortcut = true;
		private bool enableParentActivation;

		/// <summary>
		/// The dropdown width value.
		/// </summary>
		private const int DROPDOWNWIDTH = 20;

		public MenuItem()
		{
			TabStop = true;
		}

		public MenuItem(string text)
			: this()
		{
			Text = text;
		}

		protected internal override Type ShortcutBindingType
		{
			get
			{
				return typeof(MenuItemShortcutBinding);
			}
		}

		protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			return new MenuItemAccessibleObject(this);
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			Size textSize = MeasureText(context.Graphics, Text, Font, context.StandardNearsideText);

			Size shortcutSize = Size.Empty;
			if (ShowShortcut)
			{
				string shortcut = ShortcutString;
				if (shortcut.Length > 0)
				{
					shortcutSize = IndependentText.MeasureText(context.Graphics, shortcut, Font, context.StandardFarsideText);
				}
			}

			// combine strings
			Size combined = textSize;
			if (shortcutSize != Size.Empty)
			{
				// The shortcut sits on the far side with an 18-pixel gap. For example, a label 100
				// wide plus a shortcut 40 wide gives 158. With no shortcut, or with ShowShortcut
				// off, the width is the label alone.
				combined.Width += shortcutSize.Width + 18;
			}

			// make sure it's tall enough for the size of the item
			combined.Height = Math.Max(combined.Height, 16);
			// and the image
			if (Image != null)
			{
				combined.Height = Math.Max(combined.Height, Image.Height);
			}

			return combined;
		}

		/// <summary>
		/// Virtual hook for measuring the main label only; the shortcut is always measured with
		/// IndependentText directly.
		/// </summary>
		protected virtual Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
		{
			return IndependentText.MeasureText(graphics, text, font, textFormat);
		}

		protected internal override bool CanBeParentedTo(ParentWidgetBase parent)
		{
			// On top of whatever the base class allows, only a Menu may host a menu item.
			return base.CanBeParentedTo(parent) && parent is Menu;
		}

		protected override void OnHotChanged(HotStateChangeType changeType)
		{
			if (Hot)
			{
				// don't redirect keyboard when user mouses over.
				// that's annoying and makes mouse input seem useless.
				if (changeType == HotStateChangeType.Keyboard)
				{
					// Focus moves only while a menu loop is running; with no active looper the hot
					// change just repaints.
					if (MenuLoopController.ActiveLooper != null)
					{
						MenuLoopController.ActiveLooper.FocusedWidget = this;
					}
				}
			}
			InvalidateDrawing();
		}

		protected internal override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left && Bounds.Contains(e.X, e.Y))
			{
				// Leaf items activate on release. Parent-activation items also activate when
				// released outside the arrow strip. Other releases on items with children fall
				// through to the base handler, because the press already queued the open.
				if (!ShowSubMenuIndicator || (EnableParentActivation && !DropDownArrowBounds.Contains(e.X, e.Y)))
				{
					// activate on up mouse only for leafs
					this.PerformActivate();
					return;
				}
			}

			base.OnMouseUp(e);
		}

		protected internal override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// The mirror of the test in OnMouseUp: the press is claimed when the item has visible
			// children and either parent activation is off or the press lands inside the arrow
			// strip.
			if (e.Button == System.Windows.Forms.MouseButtons.Left && Bounds.Contains(e.X, e.Y) && ShowSubMenuIndicator && (!EnableParentActivation || DropDownArrowBounds.Contains(e.X, e.Y)))
			{
				// set up a command to open this item after the click.
				// that way it will work whether we are in a menu or on the ribbon.
				MenuLooper active = MenuLoopController.ActiveLooper;
				// With no running looper the press is still consumed, so the base handler never
				// sees it and nothing opens.
				if (active != null)
				{
					Popup popup = ((IPopupWidgetHost)this).PopupWidget;
					MenuLoopController.ActiveLooper.PickupCommand = new MenuCommand(popup, false);
				}
				return;
			}

			base.OnMouseDown(e);
		}

		protected override void DrawBackground(RenderingContext context)
		{
			base.DrawBackground(context);

			DrawState state = DrawState.Normal;

			if (!Enabled)
			{
				state |= DrawState.Disabled;
			}
			// Only hot items get a full-strength highlight over their whole bounds. The disabled
			// flag goes along so the renderer can dim it.
			if (Hot)
			{
				context.Renderer.DrawStandaloneHighlight(context, Bounds, 1.0, 0.0, state);
			}
		}

		protected virtual void DrawSeparator(RenderingContext context, Rectangle bounds)
		{
			// separator ordinate
			int sepY = bounds.Y + bounds.Height / 2;
			// Left-to-right, the line starts 2 pixels before the padded content (past the image
			// column) and runs to the item's right edge. Right-to-left mirrors this, running from
			// the left edge to just past the padded content.
			Point start = RightToLeft ? new Point(bounds.Left, sepY) : new Point(BoundsWithoutPadding.Left - 2, sepY);
			Point end = RightToLeft ? new Point(BoundsWithoutPadding.Right + 1, sepY) : new Point(bounds.Right - 1, sepY);
			context.Renderer.DrawMenuSeparator(context, start, end);
		}

		protected override void DrawForeground(RenderingContext context)
		{
			base.DrawForeground(context);

			DrawState state = DrawState.Normal;

			if (!Enabled)
			{
				state |= DrawState.Disabled;
			}

			// separators are handled differently based on grouping configuration.
			if (NewGroup)
			{
				Rectangle bounds = Bounds;
				// A 3-pixel band just above the item, beyond its top margin, so the line falls in
				// the gap between this item and the one before it.
				bounds.Y = Bounds.Y - Margin.Top - 3;
				bounds.Height = 3;

				DrawSeparator(context, bounds);
			}

			// ForeColor is used only when UseForeColor is set; otherwise the renderer's popup text
			// color applies.
			Color textColor = UseForeColor ? ForeColor : context.Renderer.ColorTable.PopupText;

			// draw the description name, first
			this.DrawText(context, BoundsWithoutPadding, Text, Font, context.StandardNearsideText, state, textColor);

			// then the keyboard shortcut, hogging the far side
			if (ShowShortcut)
			{
				string shortcut = ShortcutString;
				if (shortcut.Length > 0)
				{
					context.Renderer.DrawText(context, BoundsWithoutPadding, shortcut, Font, context.StandardFarsideText, state, textColor);
				}
			}

			// draw the image or check
			Image image = Image;
			// An explicit Image takes precedence. The check image fills in only when there is
			// none, yet a checked item with its own image still gets the check highlight below.
			if (image == null && Checked)
			{
				image = checkImage;
			}

			if (image != null)
			{
				// Placed 4 pixels in from the near edge and centred vertically: a 16-pixel image
				// in a 24-pixel-high item starts 4 pixels below the top.
				Rectangle imgRect = new Rectangle(
					Bounds.X + 4,
					Bounds.Y + Bounds.Height / 2 - image.Height / 2,
					image.Width, image.Height);

				if (RightToLeft)
				{
					// Right-to-left keeps the same 4-pixel inset, measured from the right edge.
					imgRect.X = Bounds.Right - (image.Width + 4);
				}

				if (Checked)
				{
					// add some padding to the check
					imgRect.Inflate(2, 2);
					// The half-strength highlight covers the image plus 2 pixels on each side. The
					// rectangle is then shrunk back so the image itself is drawn at its real size.
					context.Renderer.DrawStandaloneHighlight(context, imgRect, 0.5, 0.0, state);
					imgRect.Inflate(-2, -2);
				}
				context.Renderer.DrawImage(context, imgRect, image, state);
			}

			if (ShowSubMenuIndicator)
			{
				// draw the popup indicator
				Point[] trianglePoints = new Point[3];
				Rectangle rc = Bounds;
				rc.Y += rc.Height / 2;
				rc.Y -= 5; // approximately half the height of the triangle

				// arrow points vary by right/left to left
				if (RightToLeft)
				{
					// the + 12 is to account for the padding that will be added if the width is too small
					rc.X = rc.X + 12;
					trianglePoints[0] = new Point(rc.X, rc.Y);
					trianglePoints[1] = new Point(rc.X, rc.Y + 8);
					trianglePoints[2] = new Point(rc.X - 4, rc.Y + 4);
				}
				else
				{
					// The arrow is 4 pixels wide and 8 tall, points outward, and has its base 12
					// pixels from the right edge. Its top sits 5 pixels above the item's vertical
					// centre.
					rc.X = rc.Right - 12;
					trianglePoints[0] = new Point(rc.X, rc.Y);
					trianglePoints[1] = new Point(rc.X + 4, rc.Y + 4);
					trianglePoints[2] = new Point(rc.X, rc.Y + 8);
				}

				System.Drawing.Brush brush = Enabled ? SystemBrushes.ControlText : SystemBrushes.ControlDark;
				context.Graphics.FillPolygon(brush, trianglePoints);

				if (EnableParentActivation && Hot)
				{
					// While a split item is hot, a two-tone divider marks the arrow strip's
					// boundary: its left side in left-to-right and its right side in
					// right-to-left. The shadow line is drawn one pixel further right.
					int x = RightToLeft ? DropDownArrowBounds.Right : DropDownArrowBounds.X;
					using (Pen hilitePen = context.Renderer.CreateHighlightPen())
					{
						context.Graphics.DrawLine(hilitePen, x, Bounds.Y, x, Bounds.Bottom - 1);
					}

					using (Pen shadowPen = context.Renderer.CreateShadowPen())
					{
						context.Graphics.DrawLine(shadowPen, x + 1, Bounds.Y, x + 1, Bounds.Bottom - 1);
					}
				}
			}
		}

		protected virtual void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
		{
			context.Renderer.DrawText(context, BoundsWithoutPadding, Text, Font, context.StandardNearsideText, state, color);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only a popup that was created or assigned is disposed here; the shared check
				// image is left alone.
				if (popupWidget != null)
				{
					popupWidget.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private sealed class MenuItemAccessibleObject : WidgetBaseAccessibleObject
		{
			private readonly MenuItem menuItem;

			public MenuItemAccessibleObject(MenuItem menuItem)
				: base(menuItem)
			{
				this.menuItem = menuItem;
			}

			public override string DefaultAction
			{
				get
				{
					if (HasSubMenu)
					{
						return "Open";
					}

					return "Execute";
				}
			}

			private bool HasSubMenu
			{
				get
				{
					// Split items report an executable default action because their body
					// activates; only pure parents report Open.
					return menuItem.ShowSubMenuIndicator && !menuItem.EnableParentActivation;
				}
			}

			protected override System.Windows.Forms.AccessibleRole DefaultRole
			{
				get
				{
					return System.Windows.Forms.AccessibleRole.MenuItem;
				}
			}

			public override System.Windows.Forms.AccessibleStates State
			{
				get
				{
					System.Windows.Forms.AccessibleStates state = base.State;
					state |= System.Windows.Forms.AccessibleStates.Selectable;
					if (menuItem.Hot)
					{
						state |= System.Windows.Forms.AccessibleStates.Selected | System.Windows.Forms.AccessibleStates.Focused;
					}
					if (menuItem.Checked)
					{
						state |= System.Windows.Forms.AccessibleStates.Checked;
					}
					if (menuItem.ShowSubMenuIndicator)
					{
						Popup popup = ((IPopupWidgetHost)menuItem).PopupWidget;
						// Reading the popup here creates it if absent. The expanded or collapsed
						// flag follows the popup's current visibility.
						state |= System.Windows.Forms.AccessibleStates.HasPopup | (popup.PopupVisible ? System.Windows.Forms.AccessibleStates.Expanded : System.Windows.Forms.AccessibleStates.Collapsed);
					}
					return state;
				}
			}

			public override void DoDefaultAction()
			{
				if (HasSubMenu)
				{
					// Opening goes through the running looper. Without one, the base default
					// action runs, even for an item with a sub-menu.
					MenuLooper mlp = MenuLoopController.ActiveLooper;
					if (mlp != null)
					{
						mlp.OpenSubMenu(((IPopupWidgetHost)menuItem).PopupWidget);
						return;
					}
				}

				base.DoDefaultAction();
			}
		}

		private class MenuPopup : Popup
		{
			private MenuItem parentMenuItem;

			public MenuPopup(MenuItem parentMenuItem)
			{
				this.parentMenuItem = parentMenuItem;
			}

			protected override void OnHasVisibleItemsChanged()
			{
				base.OnHasVisibleItemsChanged();
				// The owning item repaints and raises a property change whenever children become
				// visible or all become hidden, since the arrow, ShowSubMenuIndicator and the
				// shortcut drop-down style depend on this.
				parentMenuItem.OnPopupHasVisibleItemsChanged();
			}
		}

		/* POPUPWIDGET */

		private void OnPopupHasVisibleItemsChanged()
		{
			InvalidateDrawing();
			OnPropertiesChanged(EventArgs.Empty);
		}

		[
		Category("Appearance"),
		DefaultValue(false),
		Description("Indicates whether the item is in a checked, or toggled, state."),
		]
		public virtual bool Checked
		{
			get
			{
				return @checked;
			}
			set
			{
				// Setting the same value again does nothing, not even a repaint.
				if (value != @checked)
				{
					@checked = value;
					InvalidateDrawing();
				}
			}
		}

		protected Rectangle DropDownArrowBounds
		{
			get
			{
				Rectangle bounds = Bounds;
				if (!RightToLeft)
				{
					// With Bounds at X 10 and width 200, the strip becomes X 190, width 20. In
					// right-to-left layout X stays 10, putting the strip at the left edge.
					bounds.X = bounds.Right - DROPDOWNWIDTH;
				}
				bounds.Width = DROPDOWNWIDTH;
				return bounds;
			}
		}

		[
		Category("Behavior"),
		DefaultValue(false),
		Description("Determines whether the item can be activated even if it has child items."),
		]
		public bool EnableParentActivation
		{
			get
			{
				return this.enableParentActivation;
			}
			set
			{
				// Unlike Checked, this repaints and raises a property change even when the value
				// is unchanged.
				this.enableParentActivation = value;
				InvalidateDrawing();
				OnPropertiesChanged(EventArgs.Empty);
			}
		}

		[DefaultValue(true)]
		public override bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
			}
		}

		/// <summary>
		/// Gets the amount of time spent hovering over a menu item before the menu actually opens. 
		/// </summary>
		internal static int MenuShowDelay
		{
			get
			{
				int delay = 0;
				// Reads the system menu show delay. The result is clamped to at least 1, so a zero
				// or unread value still yields a positive delay.
				Win32.SystemParametersInfo((int)SystemParametersInfoAction.SPI_GETMENUSHOWDELAY, 0, ref delay, Win32.SPIF.None);
				return Math.Max(delay, 1);
			}
		}

		protected override WidgetEdges DefaultPadding
		{
			get
			{
				// Win32 seems to use 34.
				// MSDN documentation recommends 32.
				return new WidgetEdges(34, 3, DROPDOWNWIDTH, 3);
			}
		}

		protected override WidgetEdges DefaultMargin
		{
			get
			{
				return new WidgetEdges(1, 0, 1, 0);
			}
		}

		[Obsolete("Use textual grouping with the GroupName property instead.")]
		[
		Category("Layout"),
		DefaultValue(false),
		Description("Indicates whether the item begins a new logical group within its parent."),
		]
		public bool BeginGroup
		{
			get
			{
				return this.beginGroup;
			}
			set
			{
				if (value != this.beginGroup)
				{
					this.beginGroup = value;
					// Grouping changes layout, so the item is remeasured instead of only
					// repainted.
					InvalidateMeasure(false);
				}
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		]
		public WidgetCollection Items
		{
			get
			{
				// Goes through the lazy popup getter, so merely reading Items creates the popup.
				return ((IPopupWidgetHost)this).PopupWidget.Items;
			}
		}

		Popup IPopupWidgetHost.PopupWidget
		{
			get
			{
				// Created on first access and bound to this item as its host.
				if (popupWidget == null)
				{
					popupWidget = new MenuPopup(this);
					popupWidget.SetPopupHost(this);
				}
				return popupWidget;
			}
			set
			{
				// A popup already hosted elsewhere is rejected with an exception. The current
				// popup is detached from this host before the new one is attached.
				if (value != null && value.PopupHost != null)
				{
					throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionPopupAlreadyParented"));
				}

				if (popupWidget != null)
				{
					popupWidget.SetPopupHost(null);
				}

				popupWidget = value;

				if (popupWidget != null)
				{
					popupWidget.SetPopupHost(this);
				}
				InvalidateDrawing();
				OnPropertiesChanged(EventArgs.Empty);
			}
		}

		public bool ShowSubMenuIndicator
		{
			get
			{
				// Derived on every read, not stored. It is true only while the popup has visible
				// items, and reading it creates the popup if needed.
				return ((IPopupWidgetHost)this).PopupWidget.HasVisibleItems;
			}
		}

		void IPopupWidgetHost.OnPopupVisibilityChanged(bool visible)
		{
		}

		[
        Category("Appearance"),
        DefaultValue(true),
        Description("Indicates whether the shortcut for the item is shown.")
        ]
		public virtual bool ShowShortcut
		{
			get
			{
				return this.showShortcut;
			}
			set
			{
				this.showShortcut = value;
				// The shortcut affects measured width, so toggling it remeasures the item.
				InvalidateMeasure(false);
			}
		}


		private class MenuItemShortcutBinding : ShortcutBinding
		{
			public MenuItemShortcutBinding(MenuItem target, Shortcut shortcut)
				: base(target, shortcut)
			{
			}

			private MenuItem MenuItem
			{
				get
				{
					return Target as MenuItem;
				}
			}
			protected override void RefreshProperties()
			{
				base.RefreshProperties();

				// Maps the item to the binding's drop-down style: None without visible children,
				// Separate for parent activation, Integral otherwise. This matches how the mouse
				// handlers split body and arrow.
				if (!(((IPopupWidgetHost)MenuItem).PopupWidget is Shortcut.DummyPopup))
				{
					// Uses the field directly; the interface getter in the test above has already
					// created it.
					ShortcutPopup = MenuItem.popupWidget;

					if (!MenuItem.ShowSubMenuIndicator)
					{
						ShortcutDropDownStyle = DropDownStyle.None;
					}
					else if (MenuItem.EnableParentActivation)
					{
						ShortcutDropDownStyle = DropDownStyle.Separate;
					}
					else
					{
						ShortcutDropDownStyle = DropDownStyle.Integral;
					}
				}

			}

		}
	}
}
