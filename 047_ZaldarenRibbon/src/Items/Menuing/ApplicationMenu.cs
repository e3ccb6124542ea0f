/*
 * A popup that shows a column of menu items with a recent-documents pane beside it and a strip of
 * extra buttons (Exit and Options by default) across the bottom. The constructor builds the strip
 * and the pane and parents them to the popup; they are reached through ExtraItems, and
 * DrawForeground draws them itself. MeasureCore adds the strip height and, when the pane is
 * visible, DisplayAreaWidth to the base size, and GetLayoutRectangle takes the same amounts away
 * so base layout fills only the rest. LayoutCore then places the strip and pane. Button
 * activations and pane document loads are turned into the Exit, ShowOptions and LoadDocument
 * events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Specialized;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items.Menuing
{
	[Designer(typeof(ApplicationMenuDesigner))]
	public class ApplicationMenu : Popup
	{
		/// <summary>
		/// Width in pixels of the recent-documents pane; the DisplayAreaWidth setter rejects values
		/// under 10 and re-measures when it changes.
		/// </summary>
		private int displayAreaWidth = 300;
		/// <summary>
		/// Keep in step with the DefaultValue attribute on BackColor, so the designer sees the
		/// starting value as the default.
		/// </summary>
		private Color backColor = Color.FromArgb(233,234,238);
		private bool autoCloseForm = true;
		/// <summary>
		/// Each button sits in its own ButtonGroup, and the Visible properties toggle the group, so
		/// hiding a button removes its whole group from the strip.
		/// </summary>
		private ButtonGroup exitButtonStrip;
		private ButtonGroup optionsButtonStrip;
		private Button exitButton;
		private Button optionsButton;
		private RecentDocumentsManager recentDocuments;
		private RecentDocumentsDisplay recentDocumentsDisplay;
		/// <summary>
		/// Its DesiredSize.Height is subtracted in drawing, layout and measuring alike, so all
		/// three agree on where the upper area ends.
		/// </summary>
		private StripLayout specialItemsStrip;
		public event EventHandler Exit;
		public event EventHandler ItemActivating;
		public event EventHandler ShowOptions;
		public event DocumentInformationEventHandler LoadDocument;
		public ApplicationMenu()
		{
			// Matches the DefaultValue(0) on the ItemSpacing override, so the designer does not
			// serialize it.
			this.ItemSpacing = 0;

			this.specialItemsStrip = new StripLayout();
			this.specialItemsStrip.ItemJustification = ItemJustification.Center;
			this.specialItemsStrip.LayoutOrder = LayoutOrder.FarToNear;
			// The strip is given this popup as parent but is not added to Items, which
			// CanParentItem limits to MenuItem.
			this.specialItemsStrip.SetParent(this);

			this.exitButton = new Button();
			this.exitButton.Text = "E&xit";
			this.exitButton.Activate += new EventHandler(this.OnExitButtonActivate);
			this.exitButtonStrip = new ButtonGroup();
			this.exitButtonStrip.Items.Add(this.exitButton);
			this.AddSpecialItem(this.exitButtonStrip);

			this.optionsButton = new Button();
			this.optionsButton.Text = "Opt&ions";
			this.optionsButton.Activate += new EventHandler(this.OnOptionsButtonActivate);
			this.optionsButtonStrip = new ButtonGroup();
			this.optionsButtonStrip.Items.Add(this.optionsButton);
			this.AddSpecialItem(this.optionsButtonStrip);

			this.recentDocuments = new RecentDocumentsManager();
			this.recentDocumentsDisplay = new RecentDocumentsDisplay(this.recentDocuments);
			// The pane's request is forwarded through OnLoadDocument, so LoadDocument subscribers
			// get the menu as sender.
			this.recentDocumentsDisplay.LoadDocument += new DocumentInformationEventHandler(this.OnRecentDocumentsDisplayLoadDocument);
			this.recentDocumentsDisplay.SetParent(this);
		}

		/// <summary>
		/// Accelerator updates go to the hosting popup host; with no host nothing is updated.
		/// </summary>
		internal override void UpdateAcceleratorTable()
		{
			if (this.PopupHost != null)
				this.PopupHost.UpdateAcceleratorTable();
		}

		protected override bool BeginsNewGroup(WidgetBase item, WidgetBase previousItem)
		{
			// The cast relies on CanParentItem accepting only MenuItem children.
			MenuItem menuItem = (MenuItem)item;
			return base.BeginsNewGroup(item, previousItem) || menuItem.BeginGroup;
		}

		protected internal sealed override bool CanParentItem(WidgetBase item)
		{
			return base.CanParentItem(item) && item is MenuItem;
		}

		private void OnRecentDocumentsDisplayLoadDocument(object sender, DocumentInformationEventArgs e)
		{
			this.OnLoadDocument(e);
		}

		protected virtual void OnLoadDocument(DocumentInformationEventArgs e)
		{
			if (this.LoadDocument != null)
				this.LoadDocument(this, e);
		}

		public void RemoveSpecialItem(WidgetBase item)
		{
			if (item == null)
                throw new ArgumentNullException("item");
			
            this.specialItemsStrip.Items.Remove(item);
		}

		public void AddSpecialItem(WidgetBase item)
		{
			if (item == null)
                throw new ArgumentNullException("item");
			
            this.specialItemsStrip.Items.Add(item);
		}

		internal void RaiseItemActivating(EventArgs e)
		{
			if (this.ItemActivating != null)
				this.ItemActivating(this, e);
		}

		private void OnOptionsButtonActivate(object sender, EventArgs e)
		{
			this.OnShowOptions(EventArgs.Empty);
		}

		private void OnExitButtonActivate(object sender, EventArgs e)
		{
			this.OnExit(EventArgs.Empty);
		}

		protected virtual void OnShowOptions(EventArgs e)
		{
			if (this.ShowOptions != null)
				this.ShowOptions(this, e);
		}

		/// <summary>
		/// Exit handlers run before the owner form is closed. If AutoCloseForm is set but there is
		/// no manager or it has no owner form, nothing is closed.
		/// </summary>
		protected internal virtual void OnExit(EventArgs e)
		{
			if (this.Exit != null)
				this.Exit(this, e);

			if (this.AutoCloseForm)
			{
				RibbonManager manager = this.FindManager();
				if (manager != null && manager.OwnerForm != null)
					manager.OwnerForm.Close();
			}
		}

		protected override void DrawBackground(RenderingContext context)
		{
			base.DrawBackground(context);

			// The background area excludes the bottom strip; the renderer gets both the full
			// Bounds and this upper area.
			Rectangle bounds = this.BoundsWithoutPadding;
			bounds.Height -= this.specialItemsStrip.DesiredSize.Height;
            context.Renderer.DrawApplicationPopupBackground(context, this.Bounds, bounds);

			// GDI+ DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one keeps
			// the border inside the area.
			bounds.Width--;
			bounds.Height--;
			using (Pen pen = new Pen(context.Renderer.ColorTable.PopupBorder))
				context.Graphics.DrawRectangle(pen, bounds);

			if (this.recentDocumentsDisplay.Visible)
			{
				Rectangle displayArea = this.DisplayAreaBounds;
				using (SolidBrush brush = new SolidBrush(this.BackColor))
					context.Graphics.FillRectangle(brush, displayArea);

				// Shadow and highlight lines form a two-pixel separator on the pane's inner edge.
				// For a pane from x 204 to 504, left to right draws them at 204 and 205. Right to
				// left, with a pane from 6 to 306, they fall at 304 and 305.
				int lineX = this.RightToLeft ? displayArea.Right - 2 : displayArea.X;
				using (Pen pen = context.Renderer.CreateShadowPen())
					context.Graphics.DrawLine(pen, lineX, displayArea.Y, lineX, displayArea.Bottom - 1);

				using (Pen pen = context.Renderer.CreateHighlightPen())
					context.Graphics.DrawLine(pen, lineX + 1, displayArea.Y, lineX + 1, displayArea.Bottom - 1);
			}
		}

		protected override void DrawForeground(RenderingContext context)
		{
			base.DrawForeground(context);

			// The pane and strip are drawn after the base foreground; hidden ones are skipped.
			foreach (WidgetBase item in this.ExtraItems)
			{
				if (item.Visible)
					item.Draw(context);
			}
		}

		internal Rectangle DisplayAreaBounds
		{
			get
			{
				// The upper area is inset one pixel on each side, then cut to DisplayAreaWidth at
				// its right end, or at its left end in right-to-left mode. With
				// BoundsWithoutPadding X 5 and Width 500, the inset gives X 6 and Right 504. Left
				// to right, the pane is 204 to 504; right to left, it is 6 to 306.
				Rectangle displayArea = this.BoundsWithoutPadding;
				displayArea.Height -= this.specialItemsStrip.DesiredSize.Height;
				displayArea.Inflate(-1, -1);

				if (!this.RightToLeft)
					displayArea.X = displayArea.Right - this.DisplayAreaWidth;

				displayArea.Width = this.DisplayAreaWidth;

				return displayArea;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Zaldaren.Ribbon.Controls.Ribbon ribbon = this.HostControl as Zaldaren.Ribbon.Controls.Ribbon;
				// The ribbon is cleared only while it still points to this menu, so a ribbon
				// already given another menu keeps it.
				if (ribbon != null && ribbon.ApplicationMenu == this)
					ribbon.ApplicationMenu = null;
			}

			base.Dispose(disposing);
		}

		protected override Rectangle GetLayoutRectangle()
		{
			// The items get the same inset area, narrowed by DisplayAreaWidth when the pane shows,
			// and shifted right in right-to-left mode. In the earlier example the 498 width drops
			// to 198, so left to right the items span 6 to 204, ending where the pane starts.
			Rectangle bounds = base.GetLayoutRectangle();
			bounds.Height -= this.specialItemsStrip.DesiredSize.Height;
			bounds.Inflate(-1, -1);

			if (this.recentDocumentsDisplay.Visible)
			{
				bounds.Width -= this.DisplayAreaWidth;
				if (this.RightToLeft)
					bounds.X += this.DisplayAreaWidth;
			}

			return bounds;
		}
		
		protected override void LayoutCore()
		{
			// Base layout places the menu items first, inside GetLayoutRectangle.
			base.LayoutCore();

			// The strip is centred vertically between the pane's bottom and the popup's outer
			// bottom, which includes padding. With those at 400 and 440 and a strip height of 24,
			// y is 420 and the strip's top is 408.
			int y = (this.DisplayAreaBounds.Bottom + this.Bounds.Bottom) / 2;
			this.specialItemsStrip.Layout(new Rectangle(this.BoundsWithoutPadding.X, y - this.specialItemsStrip.DesiredSize.Height / 2, this.BoundsWithoutPadding.Width, this.specialItemsStrip.DesiredSize.Height));

			// The pane's layout leaves out the two separator pixels. Left to right it moves right
			// by 2; right to left only the width shrinks, leaving the last two pixels free.
			Rectangle bounds = this.DisplayAreaBounds;
			if (!this.RightToLeft)
				bounds.X += 2;
			bounds.Width -= 2;
			this.recentDocumentsDisplay.Layout(bounds);
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			Size desiredSize = base.MeasureCore(context);
			// Both extra items are measured even when the pane is hidden, so the strip height is
			// always current.
			this.recentDocumentsDisplay.Measure(context);
			this.specialItemsStrip.Measure(context);

			desiredSize.Height += this.specialItemsStrip.DesiredSize.Height;

			if (this.recentDocumentsDisplay.Visible)
				desiredSize.Width += this.DisplayAreaWidth;

			// Adds room for the one-pixel inset on each side. For a base of 200 by 300, a 24-high
			// strip and a 300 pane, the result is 502 by 326.
			desiredSize.Width += 2;
			desiredSize.Height += 2;
			return desiredSize;
		}

		[Browsable(false)]
		public RecentDocumentsManager RecentDocuments
		{
			get { return this.recentDocuments; }
		}

		[Category("Appearance")]
		[Localizable(true)]
		[DefaultValue("Recent Documents")]
		[Description("The text shown in the heading for the Recent Documents pane.")]
		public string RecentDocumentsHeading
		{
			// The heading is stored as the pane's own Text.
			get { return this.recentDocumentsDisplay.Text; }
			set { this.recentDocumentsDisplay.Text = value; }
		}

		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Indicates whether the recent documents pane is visible.")]
		public bool DisplayAreaVisible
		{
			// Hiding the pane drops its width from measuring and layout and skips its fill and
			// separator.
			get { return this.recentDocumentsDisplay.Visible; }
			set { this.recentDocumentsDisplay.Visible = value; }
		}

		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Indicates whether to automatically close the form when the Exit button is activated.")]
		public bool AutoCloseForm
		{
			get { return this.autoCloseForm; }
			set { this.autoCloseForm = value; }
		}

		[Category("Appearance")]
		[DefaultValue(null)]
		[AmbientValue(null)]
		[Description("The image to display in the exit button.")]
		public virtual Image ExitButtonImage
		{
			get { return this.exitButton.Image; }
			set { this.exitButton.Image = value; }
		}

		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Indicates whether the exit button is visible.")]
		public bool ExitButtonVisible
		{
			get { return this.exitButtonStrip.Visible; }
			set { this.exitButtonStrip.Visible = value; }
		}

		[Category("Appearance")]
		[DefaultValue("E&xit")]
		[Localizable(true)]
		[Description("The text to display in the exit button.")]
		public string ExitButtonText
		{
			get { return this.exitButton.Text; }
			set { this.exitButton.Text = value; }
		}

        internal Button ExitButton
		{
			get { return this.exitButton; }
		}

		[Category("Appearance")]
		[DefaultValue(null)]
		[AmbientValue(null)]
		[Description("The image to display in the options button.")]
		public virtual Image OptionsButtonImage
		{
			get { return this.optionsButton.Image; }
			set { this.optionsButton.Image = value; }
		}

		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Indicates whether the options button is visible.")]
		public bool OptionsButtonVisible
		{
			get { return this.optionsButtonStrip.Visible; }
			set { this.optionsButtonStrip.Visible = value; }
		}

		[Category("Appearance")]
		[DefaultValue("Opt&ions")]
		[Localizable(true)]
		[Description("The text to display in the options button.")]
		public string OptionsButtonText
		{
			get { return this.optionsButton.Text; }
			set { this.optionsButton.Text = value; }
		}

		protected internal override WidgetBase[] ExtraItems
		{
			get
			{
				// A new array is built on each call, holding the pane and then the strip.
				return new WidgetBase[] { this.recentDocumentsDisplay, this.specialItemsStrip };
			}
		}

		public override Type[] SuggestedChildTypes
		{
			get
			{
				return new Type[] { typeof(MainMenuItem) };
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(Color), "233, 234, 238")]
		[Description("Indicates the color used to draw the background of the display area.")]
		public Color BackColor
		{
			get { return this.backColor; }
			set
			{
				this.backColor = value;
				// Only redraws, because the colour does not affect size.
				this.InvalidateDrawing();
			}
		}

		[Browsable(false)]
		[DefaultValue(0)]
		public override int ItemSpacing
		{
			get { return base.ItemSpacing; }
			set { base.ItemSpacing = value; }
		}

		[Browsable(false)]
		public override Gallery ResizableGallery
		{
			// Always null; assignments are ignored.
			get { return null; }
			set { }
		}

		[Category("Layout")]
		[DefaultValue(300)]
		[Description("The width of the display area by the side of the popup child controls.")]
		public int DisplayAreaWidth
		{
			get { return this.displayAreaWidth; }
			set
			{
				// Values under 10 throw, and setting the current value does nothing. Any other
				// change re-measures, since MeasureCore adds this width.
				if (value < 10)
					throw new ArgumentOutOfRangeException("value");

				if (value != this.displayAreaWidth)
				{
					this.displayAreaWidth = value;
					this.InvalidateMeasure();
				}
			}
		}

		[Category("Layout")]
		[DefaultValue(false)]
		[Description("Indicates whether scrolling is allowed in the recent documents list.")]
		public bool AllowScrolling
		{
			get { return this.recentDocumentsDisplay.AllowScrolling; }
			set { this.recentDocumentsDisplay.AllowScrolling = value; }
		}

		protected override WidgetEdges DefaultPadding
		{
			get { return new WidgetEdges(5, 11, 5, 6); }
		}
	}
}
