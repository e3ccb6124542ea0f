using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Items.Specialized;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Resources;
using Zaldaren.Ribbon.ToolTips;

namespace Zaldaren.Ribbon.Items.Containers.Strips
{
	/// <summary>
	/// Groups a number of related widgets together in a border image, and optionally contains a further options widget.
	/// </summary>
	[Description("Chunk"), DefaultEvent("ShowFurtherOptions")]
	[Designer(typeof(RibbonChunkDesigner))]
	public class RibbonChunk : StripLayout
	{
		#region Constructors/Destructor

		/// <summary>
		/// Initializes the <see cref="RibbonChunk"/> class.
		/// </summary>
		static RibbonChunk()
		{
			// Loaded once per type; every chunk shares this image, so it must not be disposed by
			// any single instance.
			furtherOptionsImage = Image.FromStream(typeof(RibbonChunk).Assembly.GetManifestResourceStream("Zaldaren.Ribbon.Resources.furtheroptions.png"));

			// The mirrored copy is made from a new Bitmap so that flipping it leaves the shared
			// left-to-right image untouched.
			furtherOptionsImageRtl = new Bitmap(furtherOptionsImage);
			furtherOptionsImageRtl.RotateFlip(RotateFlipType.RotateNoneFlipX);
		}

		/// <summary>
		/// Instantiates a new instance of the <see cref="RibbonChunk"/> class.
		/// </summary>
		public RibbonChunk()
		{
			// Every chunk owns its own further options button, parented to this chunk so that it
			// lays out and draws as an extra item rather than as a member of Items.
			furtherOptionsWidget = new DialogLauncherButton();
			furtherOptionsWidget.Image = furtherOptionsImage;
			furtherOptionsWidget.Activate += OnFurtherOptionsActivate;
			furtherOptionsWidget.SetParent(this);

			// These three values match the DefaultValue attributes on the overriding properties
			// below; changing one without the other breaks designer serialization.
			this.ItemJustification = ItemJustification.Center;
			this.ItemSpacing = 7;
			this.CenterLayout = true;
		}

		#endregion

		#region Public Events

		/// <summary>
		/// Occurs when the further options button is pressed by the user.
		/// </summary>
		public event EventHandler ShowFurtherOptions;
		#endregion

		#region Protected Methods/Properties

		/// <summary>
		/// Creates accessibility object for this instance.
		/// </summary>
		/// <returns></returns>
		protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			return new RibbonChunkAccessibleObject(this);
		}

		/// <summary>
		/// Calculates the TEXTAREASIZE field.
		/// </summary>
		private static void CalculateMetrics()
		{
			// Text strip height is 1.2 times the default font height, truncated; for example a
			// font height of 13 gives (int)15.6 = 15 pixels.
			textAreaSize = (int) (Control.DefaultFont.Height*1.2);
			calculatedMetrics = true;
		}


		/// <summary>
		/// Gets the height of the text area that will appear at the bottom of the chunk.
		/// </summary>
		internal static int TEXTAREASIZE
		{
			get
			{
				// do lazy calculation of metrics.
				if (!calculatedMetrics)
					CalculateMetrics();
				// The value is computed once from Control.DefaultFont and never refreshed, so
				// later font changes do not alter the text strip height.
				return textAreaSize;
			}
		}

		private void OnFurtherOptionsActivate(object sender, EventArgs e)
		{
			OnShowFurtherOptions(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether this widget can be parented to the specified parent widget.
		/// </summary>
		/// <param name="parent">The parent widget to be checked.</param>
		/// <returns>
		/// Returns true when the parent is valid.
		/// </returns>
		protected internal sealed override bool CanBeParentedTo(ParentWidgetBase parent)
		{
			// Chunks may only live in a chunk strip or in a popup; the popup case is what lets
			// ShowChevronPopup host a duplicate chunk.
			return parent is RibbonChunkStrip || parent is RibbonPopup;
		}

		/// <summary>
		/// Gets the default padding associated with the chunk.
		/// </summary>
		protected override WidgetEdges DefaultPadding
		{
			get
			{
				return new WidgetEdges(4, 4, 4, 4);
			}
		}

		/// <summary>
		/// Gets a somewhat accurate approximation of the rectangle that will be laid out within.
		/// </summary>
		/// <remarks>
		/// This method returns an inflated client rectangle excluding padding from the bounds rectangle,
		/// but inflating 1 pixel further to account for possible borders.  Note that this value is not
		/// exactly accurate since structures that either are always displayed or are completely
		/// excluded from layout around this rectangle's height.
		/// </remarks>
		/// <returns>
		/// Returns the layout rectangle.
		/// </returns>
		protected override Rectangle GetLayoutRectangle()
		{
			Rectangle rectangle = base.GetLayoutRectangle();

			// Only an open chunk reserves the caption strip at the bottom; in chevron mode the
			// whole area is available.
			if (DisplayMode == RibbonChunkDisplayMode.Open)
				rectangle.Height -= TEXTAREASIZE;

			return rectangle;
		}

		/// <summary>
		/// Raise the FurtherOptions event
		/// </summary>
		protected virtual void OnShowFurtherOptions(EventArgs e)
		{
			if (ShowFurtherOptions != null)
				ShowFurtherOptions(this, e);
		}

		/// <summary>
		/// Paints the backdrop for this widget.
		/// </summary>
		/// <param name="context">The context.</param>
		protected override void DrawBackground(RenderingContext context)
		{
			base.DrawBackground(context);

			// The caption rectangle sits one pixel inside the border on the left, right and
			// bottom, and is empty in chevron mode.
			Rectangle textRectangle = DisplayMode == RibbonChunkDisplayMode.Open ?
				new Rectangle(this.Bounds.X + 1, Bounds.Bottom - TEXTAREASIZE - 1, Bounds.Width - 2, TEXTAREASIZE) : Rectangle.Empty;

			// do we need to draw in a non-hover state?
			if (itemsTemporarilyDisplaced)
			{
				// While the items are lent to the chevron popup, the chunk is drawn in its plain
				// resting state regardless of hover or animation.
				context.Renderer.DrawRibbonChunkBackground(context, Bounds, textRectangle, 0, 1.0d);
				return;
			}

			if (AnimationContext != null)
			{
				// Animation parameters are always a HighlightAnimationType, as started by
				// OnHotChanged.
				HighlightAnimationType type = (HighlightAnimationType) AnimationContext.Parameters;

				// are we animating to non-hotness?
				if (type == HighlightAnimationType.FadingOutHighlight)
					context.Renderer.DrawRibbonChunkBackground(context, Bounds, textRectangle, 1 - AnimationContext.Progress, 0);
					// are we animating to hotness?
				else if (type == HighlightAnimationType.FadingInHighlight)
					context.Renderer.DrawRibbonChunkBackground(context, Bounds, textRectangle, AnimationContext.Progress, 0);

			}
				// are we in a constant hot state?
			else if (Hot)
				context.Renderer.DrawRibbonChunkBackground(context, Bounds, textRectangle, 1, 0);

				// we are at rest in a non-hot state.
			else
				context.Renderer.DrawRibbonChunkBackground(context, Bounds, textRectangle,  0, 0);
		}

		/// <summary>
		/// Paints the area above the background.
		/// </summary>
		/// <param name="context">The drawing context.</param>
		protected override void DrawForeground(RenderingContext context)
		{
			base.DrawForeground(context);
			if (DisplayMode == RibbonChunkDisplayMode.Open)
			{
				// drawing text
				context.Renderer.DrawRibbonChunkText(context, textBounds, Text, Font);

				// draw the dialog button
				if (FurtherOptions)
					furtherOptionsWidget.Draw(context);
			}
			else
			{
				using (StringFormat format = new StringFormat(context.StandardCenteredText.StringFormat))
				{
					// Text is top-aligned within the lower half of the bounds, so the chevron
					// caption starts at the vertical midpoint.
					format.LineAlignment = StringAlignment.Near;
					TextFormattingInformation textInformation = new TextFormattingInformation() { StringFormat = format };

					Rectangle chevronTextBounds = Bounds;
					// The chevron caption occupies the lower half of the chunk: for a height of 80
					// it starts 40 pixels down and is 40 pixels tall.
					chevronTextBounds.Y = chevronTextBounds.Y + (chevronTextBounds.Height / 2);
					chevronTextBounds.Height = chevronTextBounds.Height / 2;

					// we add enough so that the text is sort of in the middle
					Button.DrawTextWithDropDown(context, chevronTextBounds, GetChevronText(), Font, textInformation, DrawState.Normal, context.DefaultTextColor, true);
				}

				// draw the logo if any
				if (Image != null)
				{
					Rectangle imageContainer = BoundsWithoutPadding;
					// Centers the image, then shifts left by Floor(7.5) = 7, which is about half
					// of the 15 pixel horizontal padding, so the widened container stays centered.
					imageContainer.X = imageContainer.X + (imageContainer.Width / 2) - (Image.Width / 2) - (int)Math.Floor((decimal)7.5);
					imageContainer.Width = Image.Width + CHEVRONIMAGEHORIZONTALPADDING;
					imageContainer.Y = imageContainer.Y + CHEVRONIMAGETOPPADDING;
					// Container height is 4 + image height + 11; for a 32 pixel image that gives
					// 47.
					imageContainer.Height = (CHEVRONIMAGETOPPADDING + Image.Height + CHEVRONIMAGEBOTTOMPADDING);

					context.Renderer.DrawRibbonChunkImageContainer(context, imageContainer, Image,
						new Rectangle(imageContainer.X + (imageContainer.Width / 2) - (Image.Width / 2),
						imageContainer.Y + CHEVRONIMAGETOPPADDING, Image.Width, Image.Height));
				}
			}
		}

		/// <summary>
		/// Returns the text to show on the chevron menu by default this is just the text property, but can be overriden to add more text.
		/// </summary>
		/// <returns>When overriden return the text to show on the chevron menu.</returns>
		protected virtual string GetChevronText()
		{
			// The trailing newline sends the caption onto a second line, so the drop-down glyph
			// drawn by DrawTextWithDropDown sits below the text.
			return Text + Environment.NewLine;
		}

		/// <summary>
		/// Measures the size of the chunk.
		/// </summary>
		/// <param name="context">The context to use for the measuring.</param>
		/// <returns>Returns the size of the chunk.</returns>
		/// <remarks>
		/// This method adds extra space if necessary to test positions for a textual diplay area
		/// and also a further options widget.
		/// </remarks>
		protected override Size MeasureCore(RenderingContext context)
		{
			// the size of the strip is our best measurement.
			Size size;

			// return the cached size if we are displaced, so that popups don't
			// have to be recalculated.
			if (itemsTemporarilyDisplaced)
			{
				// Reuses the last desired size minus padding, because Items is empty while the
				// popup holds them and a fresh measure would collapse the chunk.
				size = new Size(DesiredSize.Width - Padding.Left - Padding.Right, DesiredSize.Height - Padding.Top - Padding.Bottom);
			}
			else
			{
				size = base.MeasureCore(context);

				// the strip always measures as at least 12 pixels, however in design mode we make
				// it appear as at least 100 pixels wide if it isn't occupied.  This provides some
				// affordance for drag/drop in the designer.
				if (DesignMode && !HasVisibleItems)
					size.Width = Math.Max(size.Width, 100);
			}

			// the text takes at least some height and perhaps some width.
			Size minimumTextSize = Size.Ceiling(context.Graphics.MeasureString(Button.GetDropDownText(GetChevronText()), Font, int.MaxValue, context.StandardCenteredText.StringFormat));
			// Image width plus 15 of padding plus 6 more; a 32 pixel image needs at least 53
			// pixels of chevron width.
			Size minimumImageSize = Image != null ? new Size(Image.Width + CHEVRONIMAGEHORIZONTALPADDING + 6, 0) : Size.Empty;
			// The chevron width is the wider of the caption and the image needs, plus horizontal
			// padding; its height is left at zero.
			chevronSize = new Size(Math.Max(minimumTextSize.Width, minimumImageSize.Width), 0);
			chevronSize.Width += Padding.Left + Padding.Right;

			// calculations are not required for further options widgets because they have a known fixed size.
			if (DisplayMode == RibbonChunkDisplayMode.Open)
				size.Height += TEXTAREASIZE;

			return size;
		}

		/// <summary>
		/// Lays out the widget.
		/// </summary>
		protected override void LayoutCore()
		{
			// The image is chosen at layout time so that a later RightToLeft change picks up the
			// mirrored glyph.
			furtherOptionsWidget.Image = RightToLeft ? furtherOptionsImageRtl : furtherOptionsImage;

			if (DisplayMode == RibbonChunkDisplayMode.Open)
			{
				// Items are laid out first; the caption strip and button then take the bottom
				// TEXTAREASIZE band of the bounds.
				base.LayoutCore();

				// lay out the further options widget, and the text region.
				Rectangle bounds = Bounds;
				bounds.Inflate(-1, -1);
				bounds.Y = bounds.Bottom - TEXTAREASIZE;
				bounds.Height = TEXTAREASIZE;

				if (FurtherOptions)
				{
					// The button is a square of the caption height, placed at the far right, or
					// kept at the left when right to left.
					Rectangle widgetBounds = new Rectangle(bounds.X, bounds.Y, TEXTAREASIZE, TEXTAREASIZE);
					if (!RightToLeft)
						widgetBounds.Offset(bounds.Width - widgetBounds.Width, 0);
					furtherOptionsWidget.Layout(widgetBounds);

					// The caption loses the button's width, and in right-to-left mode it moves
					// right past the button.
					bounds.Width -= widgetBounds.Width;
					if (RightToLeft)
						bounds.Offset(widgetBounds.Width, 0);
				}

				textBounds = bounds;
				textBounds.Inflate(-2, 0);
			}
			else
			{
				// In chevron mode the members are hidden instead of laid out; they are shown only
				// through the popup.
				foreach (WidgetBase member in Items)
					member.SetHiddenFromCurrentView(true);
			}
		}

		/// <summary>
		/// Handles a mouse down event occurring on the widget.
		/// </summary>
		/// <param name="e">Information about the event.</param>
		/// <remarks>
		/// Presents the chevron, or standard behaviour for the mouse event.
		/// </remarks>
		protected internal override void OnMouseDown(MouseEventArgs e)
		{
			// In chevron mode any press opens the popup instead of the normal mouse handling.
			if (DisplayMode == RibbonChunkDisplayMode.Chevron)
				ShowChevronPopup(false);
			else
				base.OnMouseDown(e);
		}

		/// <summary>
		/// Raised when the item is activated by any means.
		/// </summary>
		/// <param name="e">Information about the event.</param>
		/// <returns>
		/// Returns <see langword="true"/> when the activation was handled, otherwise returns <see langword="false"/>.
		/// </returns>
		/// <remarks>
		/// This event is suppressed if the chunk is being rendered in chevron display mode.
		/// </remarks>
		protected override bool OnActivate(ActivateEventArgs e)
		{
			if (DisplayMode == RibbonChunkDisplayMode.Chevron)
				return ShowChevronPopup(e.Keyboard) != null;
			else
				return base.OnActivate(e);
		}

		/// <summary>
		/// Shows the chevron popup to display the remainder of the items in the chunk.
		/// </summary>
		/// <returns>Returns the item that was selected in the chevron popup.</returns>
		/// <exception cref="InvalidOperationException">
		/// Thrown if the chunk is not being rendered as a chevron.
		/// </exception>
		public WidgetBase ShowChevronPopup(bool keyboard)
		{
			WidgetBase returnValue = null;

			if (DisplayMode != RibbonChunkDisplayMode.Chevron)
				throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionChunkNotChevron"));

			// create a duplicate chunk to display in the chevron contents and move all the widgets into it.
			WidgetBase[] collectedItems = new WidgetBase[Items.Count];
			// Items are copied out and cleared because a widget has one parent; they must leave
			// this chunk before the popup chunk can take them.
			Items.CopyTo(collectedItems, 0);
			Items.Clear();
			// Set before anything else so that measuring and drawing during the popup use the
			// cached size and plain background.
			itemsTemporarilyDisplaced = true;

			try
			{
				RibbonChunk newChunk = new RibbonChunk();
				newChunk.Text = Text;
				newChunk.LayoutDirection = this.LayoutDirection;
				newChunk.ItemSpacing = ItemSpacing;
				newChunk.FurtherOptions = FurtherOptions;
				// The popup chunk's further options request is forwarded so that handlers on this
				// chunk still fire.
				newChunk.ShowFurtherOptions += new EventHandler(OnPopupChunkShowFurtherOptions);
				newChunk.Items.AddRange(collectedItems);

				// display the widgets.
				RibbonPopup popup = new RibbonPopup(Color.Transparent);
				popup.SetPopupHost(this);
				popup.Items.Add(newChunk);
				// Blocks until the popup closes and returns the chosen item, or null.
				returnValue = popup.ShowParented(keyboard);
				popup.SetPopupHost(null);
				// The popup chunk gives up the items before disposal so that disposing the popup
				// does not dispose the borrowed widgets.
				newChunk.Items.Clear();

				newChunk.ShowFurtherOptions -= new EventHandler(OnPopupChunkShowFurtherOptions);
				popup.Dispose();
			}
			finally
			{
				// move them back
				Items.AddRange(collectedItems);
				itemsTemporarilyDisplaced = false;
			}

			return returnValue;
		}

		private void OnPopupChunkShowFurtherOptions(object sender, EventArgs e)
		{
			OnShowFurtherOptions(EventArgs.Empty);
		}

		/// <summary>
		/// Raised when the hotness has been modified.
		/// </summary>
		/// <param name="changeType">The type of local state change that occurred.</param>
		protected override void OnHotChanged(HotStateChangeType changeType)
		{
			// when the control is no longer hot, we fade out.
			if (!Hot)
				StartAnimation(500, HighlightAnimationType.FadingOutHighlight);

			// when we are hot, we fade in.
			else
				StartAnimation(150, HighlightAnimationType.FadingInHighlight);
		}

		/// <summary>
		/// Raised when the currently running animation has terminated.
		/// </summary>
		/// <param name="context">The animation context for the now defunct animation.</param>
		/// <remarks>
		/// This method schedules a redraw to clear the effects of the animation.
		/// </remarks>
		protected override void OnAnimationStopped(AnimationContext context)
		{
			InvalidateDrawing();
		}

		/// <summary>
		/// Invoked as part of the animation tick.
		/// </summary>
		/// <param name="context">The animation context describing the animation state.</param>
		/// <param name="progress">The current percentage progress through the animation.</param>
		/// <remarks>
		/// Causes a redraw of the past and present state of the strip whenever an animation takes place.
		/// </remarks>
		protected internal override void OnAnimationTick(AnimationContext context, double progress)
		{
			InvalidateDrawing();
		}

		#endregion

		#region Public Methods/Properties

		/// <summary>
		/// Gets or sets the importance of the item which helps determine its visibility priority
		/// relative to other items in the panel.
		/// </summary>
		[Category("Layout"),
		Description("Indicates the importance of the chunk relative to others in the group."),
		DefaultValue(0)]
		public int Importance
		{
			get
			{
				return importance;
			}
			set
			{
				if (value != importance)
				{
					importance = value;
					// Importance changes trigger remeasure, as it decides which chunks fold into
					// chevrons first when space runs short.
					InvalidateMeasure();
				}
			}
		}

		/// <summary>
		/// Returns the chevron size that the chunk requires when in chevron mode.
		/// </summary>
		public Size ChevronSize
		{
			get
			{
				return chevronSize;
			}
		}

		/// <summary>
		/// Gets the current display mode of the chunk.
		/// </summary>
		[Browsable(false)]
		public RibbonChunkDisplayMode DisplayMode
		{
			get
			{
				return displayMode;
			}
		}

		/// <summary>
		/// Sets the display mode of the chunk.
		/// </summary>
		/// <param name="displayMode">The display mode to apply.</param>
		/// <remarks>
		/// This method is provided as a convenience of laying out things that need to know
		/// the display mode, but cannot handle lifetime management.
		/// </remarks>
		public void SetDisplayMode(RibbonChunkDisplayMode displayMode)
		{
			// Only stores the mode; no layout or remeasure is triggered, so the caller must lay
			// out afterwards.
			this.displayMode = displayMode;
		}
		#endregion

		#region Internal Methods/Properties

		/// <summary>
		/// Override to return any visible extra items.
		/// </summary>
		protected internal override WidgetBase[] ExtraItems
		{
			get
			{
				// In chevron mode the further options button is left out, so it is neither laid
				// out nor hit-tested.
				return DisplayMode != RibbonChunkDisplayMode.Chevron ? new WidgetBase[] { furtherOptionsWidget } : new WidgetBase[] {};
			}
		}

		/// <summary>
		/// Gets or sets the value indicating that this item should be stopped on by the focus
		/// manager when traversing the focus chain using tab navigation.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool TabStop
		{
			get
			{
				// Only a chevron is a tab stop, since only then is the chunk itself the thing to
				// activate; the setter ignores assigned values.
				return DisplayMode == RibbonChunkDisplayMode.Chevron;
			}
			set
			{
			}
		}

		#endregion

		#region Public Methods/Properties

		// Tell the component model that the text property is visible
		/// <summary>
		/// Gets or sets the text associated with the item.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		// redefine its default value, via an attribute, because it defaults to true in RibbonChunk
		/// <summary>
		/// Gets or sets a value indicating whether the item layout should center itself inside of its
		/// own bounding rectangle.
		/// </summary>
		[DefaultValue(true)]
		public override bool CenterLayout
		{
			get
			{
				return base.CenterLayout;
			}
			set
			{
				base.CenterLayout = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of alignment to use for items that do not naturally fill the available space.
		/// </summary>
		[DefaultValue(ItemJustification.Center)]
		public override ItemJustification ItemJustification
		{
			get
			{
				return base.ItemJustification;
			}
			set
			{
				base.ItemJustification = value;
			}
		}

		/// <summary>
		/// Gets or sets the amount of spacing between widgets.
		/// </summary>
		[DefaultValue(7)]
		public override int ItemSpacing
		{
			get
			{
				return base.ItemSpacing;
			}
			set
			{
				base.ItemSpacing = value;
			}
		}

		/// <summary>
		/// Gets or sets the key or keys that must be used with the alt key in order to select the item.
		/// </summary>
		[Browsable(true)]
		public override string QuickAccessKey
		{
			get
			{
				return base.QuickAccessKey;
			}
			set
			{
				base.QuickAccessKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the image shown for the chunk when it is displayed as a chevron.
		/// </summary>
		[Browsable(true)]
		public override Image Image
		{
			get
			{
				return base.Image;
			}
			set
			{
				base.Image = value;
			}
		}

		#endregion

		#region Public Methods/Properties

		/// <summary>
		/// Gets or sets a value indicating whether a further options widget is shown on the chunk.
		/// </summary>
		[Category("Appearance"), Description("Indicates whether a button is displayed to access further options for the chunk."), DefaultValue(true)]
		public bool FurtherOptions
		{
			get
			{
				// The button's visibility is the only store for this setting, so it defaults to
				// whatever the new button starts with.
				return furtherOptionsWidget.Visible;
			}
			set
			{
				furtherOptionsWidget.Visible = value;
				// Remeasure is requested because the caption strip must make room for, or reclaim,
				// the button.
				InvalidateMeasure(false);
			}
		}

		/// <summary>
		/// Gets or sets the quick access key to use for the further options widget.
		/// </summary>
		[Category("Behavior"), DefaultValue(""), Description("The key or keys that make the further options item available through keyboard navigation.")]
		public virtual string FurtherOptionsQuickAccessKey
		{
			get
			{
				return furtherOptionsWidget.QuickAccessKey;
			}
			set
			{
				furtherOptionsWidget.QuickAccessKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the tool tip that appears when hovering over the further options widget.
		/// </summary>
		[Category("Appearance"), DefaultValue(null), Description("The tooltip associated with the dialog launcher button."), Localizable(true)]
		public SuperToolTip FurtherOptionsToolTip
		{
			get
			{
				return furtherOptionsWidget.ToolTip;
			}
			set
			{
				furtherOptionsWidget.ToolTip = value;
			}
		}

		#endregion

		#region Private Fields

		// padding around the image shown in chevron mode.
		private const int CHEVRONIMAGEHORIZONTALPADDING = 15;
		private const int CHEVRONIMAGETOPPADDING = 4;
		private const int CHEVRONIMAGEBOTTOMPADDING = 11;

		// images for the dialog button.
		private static Image furtherOptionsImage;
		private static Image furtherOptionsImageRtl;

		// the further options button
		private Button furtherOptionsWidget;

		// bounds of the text area
		protected Rectangle textBounds;

		// the area occupied by the text
		protected static int textAreaSize;

		// whether the metrics have been calculated.
		protected static bool calculatedMetrics;

		// the items are not present in the main control host, but are contained in a popup and this field is set.
		private bool itemsTemporarilyDisplaced;

		// Whether the chunk is visible, or a chevron/popup is visible instead.
		private RibbonChunkDisplayMode displayMode;

		// the size required for a chevron display.
		private Size chevronSize;

		// the importance of the chunk
		private int importance;

		#endregion

		internal class DialogLauncherButton : Button
		{
			protected internal sealed override Type ShortcutBindingType
			{
				get
				{
					// A null binding type keeps the further options button out of shortcut
					// binding.
					return null;
				}
			}
		}

		internal class RibbonChunkAccessibleObject : ParentWidgetBase.ParentWidgetAccessibleObject
		{
			private RibbonChunk chunk;
			public RibbonChunkAccessibleObject(RibbonChunk chunk)
				: base(chunk)
			{
				this.chunk = chunk;
			}

			/// <summary>
			/// Nested parent widgets are flattened recursively, so accessibility clients see every
			/// leaf widget as a direct child of the chunk.
			/// </summary>
			internal static System.Collections.ICollection GetFlatItems(ParentWidgetBase parentWidget)
			{
				System.Collections.ArrayList list = new System.Collections.ArrayList();
				
				foreach (WidgetBase item in parentWidget.AllItems)
				{
					ParentWidgetBase pitem = item as ParentWidgetBase;
					if (pitem != null)
					{
						list.AddRange(GetFlatItems(pitem));
					}
					else
					{
						list.Add(item);
					}
				}

				return list;
			}

			public override int GetChildCount()
			{
				return GetFlatItems(chunk).Count;
			}

			public override AccessibleObject GetChild(int index)
			{
				// The flat list is rebuilt on every call; the index must be below the count from
				// GetChildCount at the same moment.
				return ((WidgetBase)((System.Collections.ArrayList)GetFlatItems(chunk))[index]).AccessibleObject;
			}

			protected override AccessibleRole DefaultRole
			{
				get
				{
					return AccessibleRole.ToolBar;
				}
			}
		}
	}
}
