#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using Zaldaren.Ribbon.Items.Specialized;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Resources;

#endregion

namespace Zaldaren.Ribbon.Items.Containers
{
    /// <summary>
    /// Displays a gallery of items.
    /// </summary>
    [Designer(typeof(GalleryDesigner))]
    public class Gallery : ParentWidgetBase, RibbonManager.IPersistableItem
    {
        private Size contentSize;
        private Size viewportSize = new Size(217, 58);
        private Rectangle viewportBounds;
        private ScrollBar scrollBar;
        private GalleryGroup[] groupHeadings;
        private int scrollAmount = 20;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Gallery"/> class.
        /// </summary>
        public Gallery()
        {
            this.scrollBar = new ScrollBar();
            this.scrollBar.ValueChanged += new EventHandler(this.OnScrollBarValueChanged);
            this.scrollBar.SmallChange = this.ScrollAmount;
            this.scrollBar.ScrollBarType = ScrollBarType.Normal;
            this.scrollBar.SetParent(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles explicitly making a child visible instead of scrolling based on viewport size.
        /// </summary>
        /// <param name="child">Child widget which needs to be visible.</param>
        public override void EnsureChildVisible(WidgetBase child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }

            if (ExcludedFromScrollableViewport(child))
            {
                return;
            }

            //Get the child bounds and convert child bounds to the local context of this ScrollablePanel
            Rectangle childBounds = child.Bounds;
            // Child bounds are made relative to this panel so that they can be compared with
            // ViewportOffset and ViewportSize.
            childBounds.Offset(-this.Bounds.X, -this.Bounds.Y);

            // When a child sits below the view, it is aligned to the bottom edge and the method
            // returns, so a child taller than the viewport shows its bottom rather than its top.
            if (childBounds.Bottom > this.ViewportSize.Height + ViewportOffset.Y)
            {
                //Need to move viewport down
                this.ViewportOffset = new Point(ViewportOffset.X, childBounds.Bottom - this.ViewportSize.Height);
                return;
            }
              
            if (childBounds.Y < ViewportOffset.Y)
            {
                //Need to move viewport up
                this.ViewportOffset = new Point(ViewportOffset.X, childBounds.Y);
            }
        }

        #endregion

        #region Internal methods

        private void OnScrollBarValueChanged(object sender, EventArgs e)
        {
            // Only vertical scrolling is driven by the scroll bar, and X is reset to zero.
            this.ViewportOffset = new Point(0, scrollBar.Value);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Measures this widget.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        /// <returns>Desired size.</returns>
        protected override Size MeasureCore(RenderingContext context)
        {
            // The measured size is the viewport plus the scroll bar width, plus one pixel of width
            // and two of height when a border is drawn.
            Size size = this.viewportSize;

            // Include space for scrollbar
            size.Width += ScrollBarWidth;

            // Include space for border
            if (this.DrawBorderInternal)
            {
                ++size.Width;
                size.Height += 2;
            }

            if (this.DesignMode)
            {
                // When in design mode, ensure the gallery has minimum usable size.
                size.Height = Math.Max(size.Height, 20);
            }

            // Vertical padding is subtracted from the height.
            size.Height -= Padding.Vertical;
            return (size);
        }

        /// <summary>
        /// Returns whether an item should be stretched.
        /// </summary>
        /// <param name="item">Item in question.</param>
        /// <returns>True to stretch item; false otherwise.</returns>
        protected virtual bool ShouldStretchItem(WidgetBase item)
        {
            // By default, PopupHeadings and items marked to stretch are stretched
            return (item is PopupHeading || item.Stretch);
        }

        /// <summary>
        /// Returns whether an item should begin a new group.
        /// </summary>
        /// <param name="item">Item in question.</param>
        /// <param name="previousItem">Previous item.</param>
        /// <returns>True to start new group; false otherwise.</returns>
        protected virtual bool BeginsNewGroup(WidgetBase item, WidgetBase previousItem)
        {
            // Items with an empty GroupName never start a group, and consecutive items sharing a
            // name stay in one group.
            return ((item.GroupName.Length > 0) && ((previousItem == null) || (previousItem.GroupName != item.GroupName)));
        }

        /// <summary>
        /// Sets layout metrics.
        /// </summary>
        /// <param name="constrainWidth">Max width.</param>
        /// <param name="groups">Optional collection to which to add group headings.</param>
        /// <returns>Size of contents.</returns>
        private Size SetLayoutMetrics(int constrainWidth, ArrayList groups)
        {
            // Positions are computed relative to the viewport's top-left corner; LayoutCore adds
            // the viewport origin afterwards, or mirrors X for right-to-left.
            int left = this.Padding.Left;
            int top = this.Padding.Top;
            bool leftmostItem = true;
            int width = 0;
            int rowHeight = 0;
            WidgetBase previousItem = null;

            foreach (WidgetBase item in this.Items)
            {
                if (item.Visible)
                {
                    // Set defaults
                    item.layoutShouldChevron = false;
                    item.SetNewGroup(false);
                    bool stretchItem = this.ShouldStretchItem(item);
                    bool newGroup = this.BeginsNewGroup(item, previousItem);

                    // Determine whether new row is required
                    if ((left + item.Margin.Left + item.DesiredSize.Width + item.Margin.Right > constrainWidth) ||
                        (stretchItem && (!leftmostItem)) ||
                        (newGroup && (!leftmostItem)))
                    {
                        // An item that overflows while already leftmost, or is wider than the
                        // whole viewport on its own, can never fit any row, so it is flagged for
                        // hiding and skipped without advancing the layout; previousItem is not
                        // updated, so group detection ignores it.
                        if ((leftmostItem) || (item.Margin.Left + item.DesiredSize.Width + item.Margin.Right > constrainWidth))
                        {
                            item.layoutShouldChevron = true;
                            continue;
                        }
                        left = this.Padding.Left;
                        top += rowHeight;
                        rowHeight = 0;
                        leftmostItem = true;
                    }

                    if (newGroup)
                    {
                        if (groups != null)
                        {
                            // Heading rectangles are recorded with zero X and width and a Y
                            // relative to the viewport top; LayoutCore later widens them to the
                            // viewport and shifts them into absolute coordinates.
                            groups.Add(new GalleryGroup(item.GroupName,
                                new Rectangle(0, top, 0, PopupHeading.PopupHeadingHeight)));
                        }

                        // The heading takes a fixed strip above the group's first row, so the
                        // item's depth is pushed down by PopupHeadingHeight.
                        top += PopupHeading.PopupHeadingHeight;
                    }

                    left += item.Margin.Left;
                    item.layoutExtent = left;

                    if (stretchItem)
                    {
                        // A stretched item claims the rest of the row, so the next item always
                        // wraps to a new row.
                        left = constrainWidth;
                        item.layoutExtentSize = constrainWidth - (item.Margin.Left + item.Margin.Right);
                    }
                    else
                    {
                        left += item.DesiredSize.Width + item.Margin.Right;
                        item.layoutExtentSize = item.DesiredSize.Width;
                    }

                    width = Math.Max(width, left);
                    item.layoutDepth = top + item.Margin.Top;
                    item.layoutDepthSize = item.DesiredSize.Height;
                    rowHeight = Math.Max(rowHeight, item.Margin.Top + item.DesiredSize.Height + item.Margin.Bottom);
                    leftmostItem = false;
                    previousItem = item;
                }
            }

            // The last row's height is only added when it holds at least one item; an empty
            // gallery returns a height of Padding.Top.
            if (left > this.Padding.Left)
            {
                top += rowHeight;
                rowHeight = 0;
            }

            return (new Size(width, top));
        }

        /// <summary>
        /// Lays out children.
        /// </summary>
        protected override void LayoutCore()
        {
            this.viewportBounds = this.Bounds;
            this.viewportBounds.Width -= ScrollBarWidth;

            // In right-to-left mode the scroll bar sits on the left edge, so the viewport starts
            // after it.
            if (RightToLeft == true)
            {
                viewportBounds.X += ScrollBarWidth;
            }

            if (this.DrawBorderInternal)
            {
                // Inflate(-1, -1) takes two pixels off each dimension for the border, then one
                // pixel of width is given back, giving a net loss of one pixel in width and two in
                // height; this matches the extra width and height added in MeasureCore.
                this.viewportBounds.Inflate(-1, -1);

                if (RightToLeft == true)
                {
                    viewportBounds.X -= 1;
                }

                viewportBounds.Width += 1;
            }

            ArrayList groups = new ArrayList();
            this.contentSize = SetLayoutMetrics(this.viewportBounds.Width, groups);

            foreach (WidgetBase item in this.Items)
            {
                // Items flagged during SetLayoutMetrics are hidden from view here, and only the
                // remaining visible items receive bounds.
                item.SetHiddenFromCurrentView(item.layoutShouldChevron);

                if ((item.Visible) && (!item.HiddenFromCurrentView))
                {
                    Rectangle bounds;

                    if (RightToLeft == true)
                    {
                        // Layout switches items from left to right
                        bounds = new Rectangle(
                       viewportBounds.Right - item.layoutExtent - item.layoutExtentSize,
                       viewportBounds.Top + item.layoutDepth,
                       item.layoutExtentSize,
                       item.layoutDepthSize);
                    }
                    else
                    {
                        bounds = new Rectangle(
                             viewportBounds.Left + item.layoutExtent,
                             viewportBounds.Top + item.layoutDepth,
                             item.layoutExtentSize,
                             item.layoutDepthSize);
                    }

                    item.Layout(bounds);
                }
            }

            this.groupHeadings = (GalleryGroup[])groups.ToArray(typeof(GalleryGroup));

            // Break out X so that DesignMode is correctly displayed
            foreach (GalleryGroup heading in this.groupHeadings)
            {
                heading.Bounds = new Rectangle(viewportBounds.Left + 1, viewportBounds.Top + heading.Bounds.Y,
                    viewportBounds.Width - 2, heading.Bounds.Height);
            }

            // Content size may have shrunk since the last layout, so the stored offset is clamped
            // again before the scroll bar is updated.
            ViewportOffset = EnsureValidScrollOffset(ViewportOffset);

            // Save viewport bounds
            ViewportBoundsCore = viewportBounds;

            // Setup scroll bar
            this.scrollBar.Value = ViewportOffset.Y;
            this.scrollBar.Layout(ScrollBarBounds);
            this.scrollBar.Maximum = this.contentSize.Height;
            this.scrollBar.LargeChange = this.viewportBounds.Height;
        }

        /// <summary>
        /// Draws the background.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        protected override void DrawBackground(RenderingContext context)
        {
            context.Renderer.DrawGalleryBackground(context, this.Bounds, false, false);
        }

        /// <summary>
        /// Draws the foreground.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        protected override void DrawForeground(RenderingContext context)
        {
            Rectangle clip = Bounds;
            // The clip is the gallery bounds shifted by the scroll offset, so only headings and
            // items overlapping the scrolled view are drawn.
            clip.Offset(ViewportOffset);

            foreach (GalleryGroup heading in this.groupHeadings)
            {
                if (heading.Bounds.IntersectsWith(clip))
                {
                    context.Renderer.DrawPopupHeading(context, heading.Bounds, heading.Text, this.Font, context.StandardNearsideText, true);
                }
            }

            WidgetBase hotItem = null;

            foreach (WidgetBase item in Items)
            {
                if ((item.Visible) && (!item.HiddenFromCurrentView))
                {
                    if (item.Bounds.IntersectsWith(clip))
                    {
                        // Only the first hot item found is deferred to be drawn last; any further
                        // hot items are drawn in normal order.
                        if ((item.Hot) && (hotItem == null))
                        {
                            // Hot items need to be drawn last because of
                            // zoom effect.
                            hotItem = item;
                        }
                        else
                        {
                            item.Draw(context);
                        }
                    }
                }
            }

            if (hotItem != null)
            {
                hotItem.Draw(context);
            }
        }

        /// <summary>
        /// Draws the foreground.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        protected override void DrawFixedForeground(RenderingContext context)
        {
            scrollBar.Draw(context);
        }

        /// <summary>
        /// Ensures the scroll offset is valid.
        /// </summary>
        /// <param name="offset">Offset to check.</param>
        /// <returns>Valid offset.</returns>
        private Point EnsureValidScrollOffset(Point offset)
        {
            // When content fits inside the viewport the maximum offset is zero; for example,
            // content 150 high in a viewport 58 high allows Y from 0 to 92.
            int maxOffsetX = Math.Max(contentSize.Width - viewportBounds.Width, 0);
            int maxOffsetY = Math.Max(contentSize.Height - viewportBounds.Height, 0);
            offset.X = Math.Min(offset.X, maxOffsetX);
            offset.Y = Math.Min(offset.Y, maxOffsetY);
            offset.X = Math.Max(offset.X, 0);
            offset.Y = Math.Max(offset.Y, 0);
            return (offset);
        }

        /// <summary>
        /// Returns true if item is exempt from lack-of-fit consideration.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <returns>True if excluded.</returns>
        protected override bool ExcludedFromScrollableViewport(WidgetBase item)
        {
            // The scroll bar and its children stay fixed and are never scrolled into view.
            return ((item == scrollBar) || (item.ParentItem == scrollBar));
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets the default padding.
        /// </summary>
        protected override WidgetEdges DefaultPadding
        {
            get
            {
                return (new WidgetEdges(1, 1, 0, 0));
            }
        }

        /// <summary>
        /// Gets whether the border is drawn.
        /// </summary>
        internal virtual bool DrawBorderInternal
        {
            get { return (false); }
        }

        /// <summary>
        /// Gets whether the control is in the ribbon.
        /// </summary>
        [Browsable(false)]
        public bool InRibbon
        {
            get
            {
                return ((this.HostControl != null) &&
                    ((this.HostControl is RibbonTab) ||
                    (this.HostControl.RootWidget == RibbonTabStrip.floatingRibbon) ||
                    (this.HostControl.RootWidget is RibbonPopup)));
            }
        }

        /// <summary>
        /// Gets the internal scroll bar.
        /// </summary>
        internal ScrollBar ScrollBar
        {
            get { return (this.scrollBar); }
        }

        /// <summary>
        /// Gets or sets the scroll amount.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(20)]
        [Category("Behavior")]
        [Description("Indicates the amount to scroll when a scroll button is pressed.")]
        public int ScrollAmount
        {
            get { return (scrollAmount); }
            set
            {
                // Zero or negative amounts are rejected because SmallChange must move the view by
                // at least one pixel.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                scrollAmount = value;
                scrollBar.SmallChange = value;
            }
        }

        /// <summary>
        /// Gets extra items which, for example, should be notified of ISite changes.
        /// </summary>
        /// <remarks>
        /// ParentWidgetBase always returns <see cref="ParentWidgetBase.innerItems"/>; derived
        /// classes can override this to provide other information which needs to be communicated.
        /// </remarks>
        protected internal override WidgetBase[] ExtraItems
        {
            // The scroll bar is reported as an extra item so it is notified like the regular
            // children.
            get { return new WidgetBase[] { scrollBar }; }
        }

        /// <summary>
        /// Gets the scroll bar width.
        /// </summary>
        internal virtual int ScrollBarWidth
        {
            get
            {
                return (SystemInformation.VerticalScrollBarWidth);
            }
        }

        /// <summary>
        /// Gets the scroll bar bounds.
        /// </summary>
        internal virtual Rectangle ScrollBarBounds
        {
            get
            {
                Rectangle scrollBarBounds = this.Bounds;

                // In right-to-left mode the bar keeps the left X of Bounds; otherwise it sits
                // against the right edge.
                if (RightToLeft == false)
                {
                    scrollBarBounds.X = scrollBarBounds.Right - ScrollBarWidth;
                }

                scrollBarBounds.Width = ScrollBarWidth;

                return (scrollBarBounds);
            }
        }

        /// <summary>
        /// Gets the suggested child types.
        /// </summary>
        public override Type[] SuggestedChildTypes
        {
            get
            {
                return (new Type[] { typeof(GalleryButton), typeof(PopupHeading) });
            }
        }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        [Browsable(true)]
        public override Image Image
        {
            get
            {
                return (base.Image);
            }
            set
            {
                base.Image = value;
            }
        }

        /// <summary>
        /// Gets or sets the viewport offset.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ViewportOffset
        {
            get { return (this.ViewportOffsetCore); }
            set
            {
                value = EnsureValidScrollOffset(value);
                this.ViewportOffsetCore = value;
                // Setting the scroll bar value raises ValueChanged, which sets this property again
                // with a value that has already been clamped.
                this.scrollBar.Value = value.Y;
            }
        }

        /// <summary>
        /// Gets or sets the size of the viewport.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(typeof(Size), "217,58")]
        [Description("Indicates the size of the viewport through which to view children.")]
        public Size ViewportSize
        {
            get { return (this.viewportSize); }
            set
            {
                if (value != this.viewportSize)
                {
                    // Sizes are checked only when they differ from the current one, so the stored
                    // size is always positive in both dimensions.
                    if ((value.Width <= 0) || (value.Height <= 0))
                    {
                        throw new ArgumentException(MessageAccess.GetMessage("ExceptionSizeNotZero"), "value");
                    }

                    // Reassigning ScrollAmount pushes the current value back into the scroll bar's
                    // SmallChange.
                    this.ScrollAmount = this.ScrollAmount;
                    this.viewportSize = value;
                    InvalidateMeasure(false);
                }
            }
        }

        /// <summary>
        /// Gets the viewport bounds.
        /// </summary>
        protected Rectangle ViewportBounds
        {
            get { return (this.viewportBounds); }
        }

        #endregion


        #region IPersisteableItem implementation

        void RibbonManager.IPersistableItem.GetState(XmlTextWriter writer, CultureInfo cultureInfo)
        {
            // The viewport size is written only when GetPopupWidget returns a widget.
            if (GetPopupWidget() != null)
            {
                writer.WriteAttributeString("ViewportSize",
                    TypeDescriptor.GetConverter(typeof(Size)).ConvertToString(null, cultureInfo, this.ViewportSize));
            }
        }

        void RibbonManager.IPersistableItem.SetState(XmlNode stateNode, CultureInfo cultureInfo)
        {
            // A missing attribute leaves the current size unchanged, while a stored size with a
            // zero or negative dimension makes the ViewportSize setter throw.
            if (stateNode.Attributes["ViewportSize"] != null)
            {
                this.ViewportSize = (Size)TypeDescriptor.GetConverter(typeof(Size)).ConvertFromString(
                    null, cultureInfo, stateNode.Attributes["ViewportSize"].Value);
            }
        }

        #endregion


        private class GalleryGroup
        {
            private string text;
            private Rectangle bounds;

            public GalleryGroup(string text, Rectangle bounds)
            {
                this.text = text;
                this.bounds = bounds;
            }

            public string Text
            {
                get { return (text); }
            }

            public Rectangle Bounds
            {
                get { return (bounds); }
                set { bounds = value; }
            }
        }
    }
}
