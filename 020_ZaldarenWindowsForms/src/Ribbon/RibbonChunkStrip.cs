/*
 * Fits a tab's ribbon chunks into the width of the tab strip. PerformLayout first resets every
 * chunk to its widest form, sums their full widths and sorts the chunks by Importance. It then
 * shrinks chunks in stages until the total fits: galleries may expand into any free space, then
 * the text of nearside buttons and labels is collapsed, then chunks switch to chevron mode. The
 * recursive helpers UpdateParentItems and UpdateGalleries walk nested containers inside each
 * chunk. A reentrancy flag makes nested PerformLayout calls return false, and the tab parent's
 * painting is suspended meanwhile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms;
using Zaldaren.Ribbon;

namespace Zaldaren.Windows.Forms.Ribbon
{
    internal sealed class RibbonChunkStrip : StripLayout
    {
        private readonly RibbonTab tab;

        internal RibbonChunkStrip(RibbonTab tab)
        {
            Stretch = true;
            this.tab = tab;
        }

        public RibbonTab Tab => tab;

        /// <summary>
        /// Only RibbonChunk items are accepted, on top of any base restriction; PerformLayout's
        /// copy into a RibbonChunk array depends on this.
        /// </summary>
        protected internal sealed override bool CanParentItem(WidgetBase item)
        {
            return item is RibbonChunk && base.CanParentItem(item);
        }

        private bool layout;

        private static Size GetChevronSize( RibbonChunk chunk )
        {
            return chunk.ChevronSize;
        }

        private static void SetDisplayMode( RibbonChunk chunk, RibbonChunkDisplayMode displayMode )
        {
            chunk.SetDisplayMode( displayMode );
        }

        public bool PerformLayout()
        {
            // A call made while a layout is already running returns false. The flag is cleared in
            // finally, even if layout throws.
            if (layout)
                return false;

            var strip = tab.Strip;

            // With no strip there is nothing to lay out, and this is reported as success.
            if (strip is null)
                return true;

            layout = true;

            try
            {
                if (DesignMode == false && this.Tab is not null)
                {
                    var parentControl = this.Tab?.Parent;

                    if( parentControl != null)
                        parentControl.SuspendPainting();
                    
                    try
                    {
                        var actualSize = strip.BoundsWithoutPadding;

                        var availableSpace = actualSize.Width;
                        var currentSize = 0;

                        var items = new RibbonChunk[strip.Items.Count];
                        strip.Items.CopyTo(items, 0);
                        // Baseline for every chunk: text expanded, galleries shrunk, normal
                        // display mode, not collapsed, then remeasured. Each stage therefore
                        // starts from the widest form.
                        foreach (var chunk in items)
                        {
                            // pause everything
                            UpdateParentItems(chunk, false);
                            UpdateGalleries(chunk, true, 0);
                            SetDisplayMode(chunk, RibbonChunkDisplayMode.Normal);
                            chunk.Collapsed = false;
                            chunk.InvalidateMeasure();
                        }

                        var importanceOrder = new int[items.Length];
                        // currentSize adds each visible chunk's full width plus one spacing, then
                        // drops the trailing spacing. Widths 100, 80 and 60 with spacing 4 give
                        // 252 − 4 = 248. Hidden chunks still take part in the sort.
                        for (var i = 0; i < items.Length; i++)
                        {
                            importanceOrder[i] = items[i].Importance;
                            if (items[i].Visible)
                                currentSize += items[i].FullSize.Width + strip.ItemSpacing;
                        }
                        // Sorts items by ascending Importance, so chunks with the lowest value are
                        // reduced first. Array.Sort is not stable, so chunks with equal Importance
                        // have no guaranteed order.
                        Array.Sort(importanceOrder, items);

                        if (currentSize != 0)
                            currentSize -= strip.ItemSpacing;

                        // Stage 1: Check if collapsing any galleries will assist
                        var galleryChanged = false;
                        foreach (var chunk in items)
                        {
                            var oldSize = chunk.FullSize.Width;
                            // The extra space is the current free width and may be negative; any
                            // growth of an expanded gallery is added to currentSize.
                            if (UpdateGalleries(chunk, false, availableSpace - currentSize))
                            {
                                chunk.InvalidateMeasure();
                                currentSize += chunk.FullSize.Width - oldSize;
                            }
                        }

                        if (galleryChanged)
                        {
                            // recalculate
                            currentSize = 0;
                            for (var i = 0; i < items.Length; i++)
                            {
                                currentSize += items[i].FullSize.Width + strip.ItemSpacing;
                            }
                            if (currentSize != 0)
                                currentSize -= strip.ItemSpacing;
                        }

                        // Stage 2: Shrink RibbonButton and RibbonLabel items to images when possible
                        for (var i = 0; currentSize > availableSpace && i < items.Length; i++)
                        {
                            var chevronSize = GetChevronSize(items[i]);
                            if (items[i].Visible)
                                if (chevronSize.Width < items[i].FullSize.Width)
                                {
                                    var old = items[i].DesiredSize.Width;
                                    if (UpdateParentItems(items[i], true))
                                    {
                                        items[i].Collapsed = true;
                                        items[i].InvalidateMeasure();
                                        currentSize -= (old - items[i].DesiredSize.Width);
                                    }
                                }
                        }

                        // Stage 3: Switch to chevron mode
                        for (var i = 0; currentSize > availableSpace && i < items.Length; i++)
                        {
                            var chevronSize = GetChevronSize(items[i]);
                            if (items[i].Visible)
                                if (chevronSize.Width < items[i].FullSize.Width)
                                {
                                    // Chevron mode is counted as shrinking the chunk from its full
                                    // width to its chevron width; a 120-wide chunk with a 40-wide
                                    // chevron saves 80.
                                    SetDisplayMode(items[i], RibbonChunkDisplayMode.Chevron);
                                    currentSize -= (items[i].FullSize.Width - chevronSize.Width);
                                }
                        }

                        foreach (var chunk in items)
                        {
                            // A final remeasure lets each chunk's size reflect the mode it ended
                            // in.
                            chunk.InvalidateMeasure();
                        }
                    }
                    finally
                    {
                        if (parentControl != null)
                        {
                            // Painting resumes, and the parent is invalidated together with its
                            // children, however the layout ended.
                            parentControl.ResumePainting();
                            parentControl.Invalidate(true);
                        }
                    }
                }

                return true;
            }
            finally
            {
                layout = false;
            }
        }

        /// <summary>
        /// Collapses or expands the text of nested RibbonButton and RibbonLabel items, recursing
        /// into containers, and returns whether anything changed. Only nearside items whose shown
        /// text is non-empty qualify. Labels must also have an image, so something remains once the
        /// text is hidden.
        /// </summary>
        private static bool UpdateParentItems(ParentWidgetBase parentWidget, bool collapse)
        {
            var changed = false;
            foreach (var widget in parentWidget.Items)
            {
                var removableButton = widget as RibbonButton;
                if (!(removableButton is null))
                {
                    if (removableButton.TextContentRelation == TextContentRelation.Nearside && removableButton.Collapsed != collapse)
                    {
                        if (removableButton.ShowText && removableButton.Text.Length > 0)
                        {
                            removableButton.Collapsed = collapse;
                            changed = true;
                        }
                    }
                }
                else if (widget is RibbonLabel label)
                {
                    if (label.TextContentRelation == TextContentRelation.Nearside && label.Collapsed != collapse)
                    {
                        if (label.ShowText && label.Text.Length > 0 && label.Image != null)
                        {
                            label.Collapsed = collapse;
                            changed = true;
                        }
                    }
                }
                else if (widget is ParentWidgetBase container)
                {
                    if (UpdateParentItems(container, collapse))
                        changed = true;
                }
            }
            return changed;
        }

        private static bool UpdateGalleries(ParentWidgetBase parentWidget, bool collapse, int extraSpace)
        {
            var changed = false;
            foreach (var widget in parentWidget.Items)
            {
                var gallery = widget as RibbonGallery;
                if (!(gallery is null))
                {
                    // Collapsing shrinks every gallery, hidden ones included, and reports no
                    // change. Expanding asks each visible gallery to use extraSpace. Because ||
                    // short-circuits, once one gallery reports a change, later galleries and
                    // nested containers are not asked.
                    if (collapse)
                    {
                        gallery.Shrink();
                    }
                    else if (gallery.Visible)
                    {
                        changed = changed || gallery.Expand(extraSpace);
                    }
                }
                else if (widget is ParentWidgetBase container)
                {
                    changed = changed || UpdateGalleries(container, collapse, extraSpace);
                }
            }
            return changed;
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            // The strip requests no size of its own.
            return Size.Empty;
        }

        protected override WidgetEdges DefaultPadding => new WidgetEdges(2, 2, 2, 2);
        
        [Browsable(false)]
        public override LayoutDirection LayoutDirection
        {
            // The direction is always horizontal, and assigned values are ignored.
            get { return LayoutDirection.Horizontal; }
            set { }
        }

        public override Type[] SuggestedChildTypes
        {
            // Suggests RibbonChunk as the sole child type, matching CanParentItem.
            get { return new []{ typeof(RibbonChunk) }; }
        }
    }
}
