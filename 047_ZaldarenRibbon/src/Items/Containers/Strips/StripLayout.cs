/*
 * Arranges child widgets in a single row or column. MeasureCore sums the visible items' desired
 * sizes, margins, group separator gaps and spacing along the layout direction, and takes the
 * largest item across it. LayoutCore places items inside the rectangle from GetLayoutRectangle in
 * order: it lines them up end to end, marks overflowing items for hiding, gives spare room to
 * stretch items, optionally centres the run, and converts offsets into rectangles, mirrored from
 * the far edge when RightJustified. Each item's layoutExtent, layoutExtentSize, layoutDepth and
 * layoutDepthSize carry the offsets from one step to the next. Subclasses steer the result through
 * GetLayoutRectangle, GetDesiredSize, GetImportance, GetMaximumSize and BeginsNewGroup.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Controls;

#endregion

namespace Zaldaren.Ribbon.Items.Containers.Strips
{
    [Designer(typeof(StripLayoutDesigner))]
    [Description("Strip Layout")]
    public class StripLayout : ParentWidgetBase
    {
        private LayoutDirection layoutDirection;
        private LayoutOrder layoutOrder;
        private bool centerLayout;
        private ItemJustification itemJustification = ItemJustification.Stretch;
        /// <summary>
        /// LayoutCore and MeasureCore read this field directly, so an override of the ItemSpacing
        /// getter does not change item positions or measured size.
        /// </summary>
        private int itemSpacing = 3;
        /// <summary>
        /// When true, LayoutCore marks items whose end passes the available length for hiding,
        /// except in importance mode or design mode.
        /// </summary>
        private bool clipOverflow = true;

        /// <summary>
        /// Gap reserved before each item that starts a new group; MeasureCore and LayoutCore both
        /// add it.
        /// </summary>
        private int separatorSize = 3;

        public StripLayout() : base()
        {
        }

        public StripLayout(WidgetBase[] items, LayoutDirection layoutDirection)
            : this()
        {
            // Items are added before the direction is set, so the direction change invalidates a
            // measure that already covers them.
            Items.AddRange(items);
            LayoutDirection = layoutDirection;
        }

        /// <summary>
        /// Only LayoutCore calls this; MeasureCore reads DesiredSize directly, so an override
        /// changes placement but not the measured size.
        /// </summary>
        protected virtual Size GetDesiredSize(WidgetBase item)
        {
            return item.DesiredSize;
        }

        /// <summary>
        /// Subclasses shrink or shift this rectangle to reserve room for their own decorations;
        /// every position LayoutCore computes is relative to it.
        /// </summary>
        protected virtual Rectangle GetLayoutRectangle()
        {
            return BoundsWithoutPadding;
        }

        public virtual bool RightJustified
        {
            get
            {
                // True exactly when RightToLeft and LayoutOrder disagree: right-to-left with
                // NearToFar, or left-to-right with FarToNear.
                return ((RightToLeft && LayoutOrder == LayoutOrder.NearToFar)
                || (!RightToLeft && LayoutOrder == LayoutOrder.FarToNear));
            }
        }

        /// <summary>
        /// A nonzero result for null switches LayoutCore to importance-based hiding, where items
        /// with lower values are hidden first; the base returns 0, leaving that mode off.
        /// </summary>
        internal virtual int GetImportance(WidgetBase item)
        {
            return 0;
        }

        /// <summary>
        /// 0 means no maximum: such stretch items share spare room in proportion to their size,
        /// while items with a maximum grow toward it.
        /// </summary>
        internal virtual int GetMaximumSize(WidgetBase item)
        {
            return 0;
        }

        protected override void LayoutCore()
        {
            Rectangle r = GetLayoutRectangle();
            // size is the length along the layout direction and depthSize the breadth across it; a
            // horizontal strip in a 200 by 24 rectangle gives 200 and 24.
            int size = LayoutDirection == LayoutDirection.Horizontal ? r.Width : r.Height;
            int depthSize = LayoutDirection == LayoutDirection.Horizontal ? r.Height : r.Width;
            int totalStretchSize = 0;

            bool right = this.RightJustified;
            // GetImportance(null) acts as a switch for the whole strip. When it is on, overflow is
            // resolved after the first pass by importance, not by hiding whatever passes the end.
            bool highPriorityLayout = GetImportance(null) != 0;

            int currentExtent = 0;
            int itemCount = 0;
            WidgetBase previousItem = null;

            foreach (WidgetBase item in Items)
            {
                if (item.Visible)
                {
                    // Group membership is recomputed on every layout and stored on the item;
                    // ToolBarStrip draws its separators from this flag.
                    item.SetNewGroup(this.BeginsNewGroup(item, previousItem));

                    if (item.NewGroup)
                    {
                        currentExtent += separatorSize;
                    }


                    Size desiredSize = GetDesiredSize(item);

                    currentExtent += (LayoutDirection == LayoutDirection.Horizontal ? item.Margin.Left : item.Margin.Top);
                    // layoutExtent is the item's start offset from the near edge of the layout
                    // rectangle, after any group gap and its leading margin.
                    item.layoutExtent = currentExtent;
                    item.layoutExtentSize = LayoutDirection == LayoutDirection.Horizontal ? desiredSize.Width : desiredSize.Height;
                    item.layoutDepthSize = LayoutDirection == LayoutDirection.Horizontal ? desiredSize.Height : desiredSize.Width;

                    int bottomBlock = LayoutDirection == LayoutDirection.Horizontal ? item.Margin.Top : item.Margin.Left;
                    int topBlock = LayoutDirection == LayoutDirection.Horizontal ? item.Margin.Bottom : item.Margin.Right;

                    // Placement across the strip: Stretch fills depthSize minus the cross margins,
                    // Near starts after the leading cross margin, and Far ends before the trailing
                    // one. Center ignores margins: with depthSize 24 and an item 16 deep,
                    // layoutDepth = 12 - 8 = 4, and integer division drops half pixels.
                    switch (ItemJustification)
                    {
                        case ItemJustification.Stretch:
                            {
                                item.layoutDepth = bottomBlock;
                                item.layoutDepthSize = depthSize - (bottomBlock + topBlock);
                            }
                            break;
                        case ItemJustification.Near:
                            {
                                item.layoutDepth = bottomBlock;
                            }
                            break;
                        case ItemJustification.Far:
                            {
                                item.layoutDepth = depthSize - (item.layoutDepthSize + topBlock);
                            }
                            break;
                        case ItemJustification.Center:
                            {
                                item.layoutDepth = (depthSize / 2) - (item.layoutDepthSize / 2);
                            }
                            break;
                    }

                    currentExtent += item.layoutExtentSize + (LayoutDirection == LayoutDirection.Horizontal ? item.Margin.Right : item.Margin.Bottom);
                    // Outside importance mode, an item is marked for hiding when its end,
                    // including its trailing margin but not the spacing after it, passes the
                    // available length. Design mode never hides items.
                    item.layoutShouldChevron = ClipOverflow && !highPriorityLayout && currentExtent > size && !DesignMode;
                    currentExtent += itemSpacing;
                    itemCount++;

                    // Only stretch items without a maximum add to totalStretchSize. If there are
                    // none, the stretch pass is skipped entirely, even for stretch items that have
                    // a maximum.
                    if (item.Stretch && GetMaximumSize(item) == 0)
                    {
                        totalStretchSize += item.layoutExtentSize;
                    }

                    previousItem = item;
                }
            }


            if (itemCount > 0)
            {
                // Removes the spacing added after the last item, so currentExtent is the run's
                // true length.
                currentExtent -= itemSpacing;
            }

            // start chevroning so the group fits
            if (highPriorityLayout && currentExtent > size)
            {
                // Importance mode copies every item and its importance into parallel arrays, and
                // Array.Sort orders the items by ascending importance. The least important visible
                // items are then hidden one by one until the run fits.
                WidgetBase[] chevronqueue = new WidgetBase[Items.Count];
                int[] chevroncandidates = new int[Items.Count];

                for (int i = 0; i < Items.Count; i++)
                {
                    chevronqueue[i] = Items[i];
                    chevroncandidates[i] = GetImportance(Items[i]);
                }

                System.Array.Sort(chevroncandidates, chevronqueue);

                for (int i = 0; currentExtent > size && i < chevronqueue.Length; i++)
                {
                    if (chevronqueue[i].Visible)
                    {
                        chevronqueue[i].layoutShouldChevron = true;
                        // Each hidden item gives back its length, both margins and one spacing,
                        // and every item after it in Items moves back by that amount.
                        int t = chevronqueue[i].layoutExtentSize + itemSpacing + (LayoutDirection == LayoutDirection.Horizontal ? chevronqueue[i].Margin.Horizontal : chevronqueue[i].Margin.Vertical);
                        currentExtent -= t;

                        for (int j = Items.IndexOf(chevronqueue[i]) + 1; j < Items.Count; j++)
                        {
                            Items[j].layoutExtent -= t;
                        }
                    }
                }
            }

            // if there is a stretchy item, and we have more room to fill
            if (totalStretchSize != 0 && currentExtent < size)
            {
                // totalSpareSize stays fixed as the base for each proportional share, while
                // totalSizeToAssign counts down what is left to hand out.
                int totalSizeToAssign = size - currentExtent;
                int totalSpareSize = totalSizeToAssign;

                foreach (WidgetBase item in Items)
                {
                    if (item.Visible && !item.layoutShouldChevron && item.Stretch)
                    {
                        int maximumSize = GetMaximumSize(item);

                        int desiredSize;

                        if (maximumSize == 0)
                        {
                            // Each stretch item gets leftover space in proportion to its size. For
                            // example, with a total of 100 and 50 to spare, an item of 40 gains
                            // 20. Rounding can leave a pixel or two unassigned; a share is capped
                            // at what remains, so the row never overflows.
                            desiredSize = System.Math.Min(totalSizeToAssign, Convert.ToInt32(((double)item.layoutExtentSize / (double)totalStretchSize) * totalSpareSize));
                        }
                        else
                        {
                            // An item with a maximum grows up to that maximum, limited by what
                            // remains.
                            desiredSize = System.Math.Min(totalSizeToAssign, maximumSize - item.layoutExtentSize);
                        }

                        totalSizeToAssign -= desiredSize;

                        item.layoutExtentSize += desiredSize;

                        // Growing an item pushes every later item along by the same amount,
                        // keeping the run end to end.
                        for (int i = Items.IndexOf(item) + 1; i < Items.Count; i++)
                        {
                            Items[i].layoutExtent += desiredSize;
                        }

                        if (totalSizeToAssign <= 0)
                        {
                            break;
                        }
                    }
                }
                // After stretching, the run counts as filling the whole length, so the centring
                // step below finds nothing to shift.
                currentExtent = size;
            }

            if (CenterLayout)
            {
                if (currentExtent < size)
                {
                    // Half the leftover goes before the run: with size 200 and a run of 150, every
                    // visible item shifts by 25.
                    int diff = (size - currentExtent) / 2;

                    foreach (WidgetBase item in Items)
                    {
                        if (item.Visible)
                        {
                            item.layoutExtent += diff;
                        }
                    }
                }
            }

            foreach (WidgetBase item in Items)
            {
                if (item.Visible)
                {
                    // The hide marks set above take effect here; hidden items are not laid out.
                    item.SetHiddenFromCurrentView(item.layoutShouldChevron);

                    if (!item.HiddenFromCurrentView)
                    {
                        Rectangle rectangle;
                        if (this.LayoutDirection == LayoutDirection.Vertical)
                        {
                            // Right justification mirrors across the strip in a vertical layout
                            // and along it in a horizontal one. Horizontal example: with r.Right
                            // 200, layoutExtent 10 and length 30, the item spans X 160 to 190.
                            if (right)
                            {
                                rectangle = new Rectangle(r.Right - item.layoutDepth - item.layoutDepthSize, r.Top + item.layoutExtent, item.layoutDepthSize, item.layoutExtentSize);
                            }
                            else
                            {
                                rectangle = new Rectangle(r.Left + item.layoutDepth, r.Top + item.layoutExtent, item.layoutDepthSize, item.layoutExtentSize);
                            }
                        }
                        else
                        {
                            if (right)
                            {
                                rectangle = new Rectangle(r.Right - item.layoutExtent - item.layoutExtentSize, r.Top + item.layoutDepth, item.layoutExtentSize, item.layoutDepthSize);
                            }
                            else
                            {
                                rectangle = new Rectangle(r.Left + item.layoutExtent, r.Top + item.layoutDepth, item.layoutExtentSize, item.layoutDepthSize);
                            }
                        }

                        item.Layout(rectangle);
                    }
                }
            }
        }

        protected virtual bool BeginsNewGroup(WidgetBase item, WidgetBase previousItem)
        {
            // The first visible item never starts a group; after it, an item starts one when its
            // GroupName differs from the previous visible item's.
            if (previousItem != null)
            {
                return item.GroupName != previousItem.GroupName;
            }
            else
            {
                return false;
            }
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            // Horizontal example: two visible items 20 and 30 wide, with no margins and in the
            // same group, with spacing 3 give 20 + 30 + 3 = 53. The height is the deepest item
            // plus its vertical margins.
            Size size = Size.Empty;

            int visibleItemCount = 0;
            WidgetBase previousItem = null;
            foreach (WidgetBase item in Items)
            {
                if (item.Visible)
                {
                    if (LayoutDirection == LayoutDirection.Horizontal)
                    {
                        if (this.BeginsNewGroup(item, previousItem))
                        {
                            size.Width += separatorSize;
                        }

                        size.Width += item.DesiredSize.Width + item.Margin.Left + item.Margin.Right;
                        size.Height = System.Math.Max((item.DesiredSize.Height + item.Margin.Top + item.Margin.Bottom), size.Height);
                    }
                    else
                    {
                        if (this.BeginsNewGroup(item, previousItem))
                        {
                            size.Height += separatorSize;
                        }

                        size.Height += item.DesiredSize.Height + item.Margin.Top + item.Margin.Bottom;
                        size.Width = System.Math.Max((item.DesiredSize.Width + item.Margin.Left + item.Margin.Right), size.Width);
                    }

                    previousItem = item;

                    visibleItemCount++;
                }
            }

            // Spacing counts only between items, hence visibleItemCount - 1; with no visible items
            // the size stays empty until the minimums below apply.
            if (visibleItemCount != 0)
            {
                if (LayoutDirection == LayoutDirection.Horizontal)
                {
                    size.Width += (visibleItemCount - 1) * itemSpacing;
                }
                else
                {
                    size.Height += (visibleItemCount - 1) * itemSpacing;
                }
            }

            // A strip is never measured smaller than 8 by 8, or 16 by 16 in design mode, so an
            // empty strip still has an area.
            size.Width = System.Math.Max(size.Width, 8);
            size.Height = System.Math.Max(size.Height, 8);

            if (DesignMode)
            {
                size.Width = System.Math.Max(size.Width, 16);
                size.Height = System.Math.Max(size.Height, 16);
            }

            return size;
        }

        [Category("Layout"), DefaultValue(false), Description("Indicates whether the layout of items will be centered in the available space.")]
        public virtual bool CenterLayout
        {
            get
            {
                return centerLayout;
            }
            set
            {
                centerLayout = value;
                InvalidateMeasure(false);
            }
        }

        public override Type[] SuggestedChildTypes
        {
            get
            {
                return new Type[] {
					typeof(ButtonGroup),
					typeof(Button),
					typeof(StripLayout),
					typeof(Label),
					typeof(ComboBox),
					typeof(RibbonGallery),
					typeof(Separator),
					typeof(CheckBox),
					typeof(Hyperlink),
					typeof(Slider),
					typeof(WindowsComboBox)
				};
            }
        }

        /// <summary>
        /// Subclasses set this gap; ToolBarStrip uses 4.
        /// </summary>
        protected int SeparatorSize
        {
            get
            {
                return separatorSize;
            }
            set
            {
                separatorSize = value;

                InvalidateMeasure();
            }
        }

        [Category("Layout"), DefaultValue(3), Description("Indicates the spacing between items.")]
        public virtual int ItemSpacing
        {
            get
            {
                return itemSpacing;
            }
            set
            {
                // Negative spacing throws ArgumentException; zero is allowed.
                if (value < 0)
                {
                    throw new System.ArgumentException("value");
                }
                itemSpacing = value;
                InvalidateMeasure(false);
            }
        }

        [Category("Layout"), DefaultValue(typeof(ItemJustification), "Stretch"), Description("Indicates how child elements are aligned.")]
        public virtual ItemJustification ItemJustification
        {
            get
            {
                return itemJustification;
            }
            set
            {
                itemJustification = value;
                InvalidateMeasure(false);
            }
        }


        [Category("Layout"), DefaultValue(typeof(LayoutOrder), "NearToFar"), Description("Indicates in which order child items will be laid out.")]
        public virtual LayoutOrder LayoutOrder
        {
            get
            {
                return layoutOrder;
            }
            set
            {
                layoutOrder = value;
                InvalidateMeasure();
            }
        }

        [Category("Layout"), DefaultValue(typeof(LayoutDirection), "Horizontal"), Description("Indicates in what direction child items will be laid out.")]
        public virtual LayoutDirection LayoutDirection
        {
            get
            {
                return layoutDirection;
            }
            set
            {
                layoutDirection = value;
                InvalidateMeasure(false);
            }
        }

        [Category("Layout"), DefaultValue(true), Description("Indicates whether items that extend beyond the limits of the parent are clipped.")]
        internal bool ClipOverflow
        {
            get
            {
                return clipOverflow;
            }
            set
            {
                // Turning this off lets items run past the end instead of being hidden, outside
                // importance mode.
                clipOverflow = value;
                InvalidateMeasure();
            }
        }
    }
}
