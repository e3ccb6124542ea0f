/*
 * Lays out thumbnail items in a grid under named group headers, on top of the LayeredImage stage,
 * where each item is drawn and hit-tested as a CatalogViewLayer. AddGroup appends a group and one
 * layer per item. Each layer computes its rectangle on demand from ColumnCount, ColumnWidth,
 * ItemHeight, the heights of earlier groups and the item's index within its group. The view paints
 * column dividers and header bands, and each layer paints a background frame and a scaled
 * thumbnail. Selection changes are held back and reported to the item through SelectItem on mouse
 * up, or at once on Enter and Space.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    public class CatalogView : LayeredImage
    {
        BorderStyle borderstyle = BorderStyle.FixedSingle;
        bool showgroups = true;
        Color groupcolor = Color.LightSteelBlue;
        int defaultgroupheight = 23;
        /// <summary>
        /// Disposed by the view's Dispose, as is any font later assigned through GroupFont.
        /// </summary>
        Font groupfont = new DeviceIndependentFont(MetroTheme.Fontname, 8F, FontStyle.Bold, GraphicsUnit.Point);
        bool drawdivider = true;
        Color dividercolor = Color.Silver;
        int itemheight = 66;
        int itemwidth = 83;
        Color highlightcolor = Color.FromKnownColor(KnownColor.Highlight);
        readonly CatalogViewGroupList groups = new CatalogViewGroupList();
        /// <summary>
        /// Measured header heights keyed by group; cleared by GroupFont, Clear and CalcAutoScroll
        /// so they are measured again after a font or width change.
        /// </summary>
        readonly Hashtable groupheights = new Hashtable();
        /// <summary>
        /// Memory device context used only to measure header text in GroupHeight; created in the
        /// constructor and released in Dispose.
        /// </summary>
        DcSafeHandle workdc;

        public CatalogView()
        {
            ShowStage = false;
            BackColor = Color.FromArgb(250, 250, 250);
            ForeColor = Color.Black;
            HScroll = false;
            AutoScroll = false;

            // The desktop window's DC serves only as the template for CreateCompatibleDC and is
            // released at once, while the compatible DC lives on.
            var wnd = user32.GetDesktopWindow();
            var wndDC = user32.GetDC(wnd);
            workdc = new DcSafeHandle(gdi32.CreateCompatibleDC(new System.Runtime.InteropServices.HandleRef(this, wndDC)));
            user32.ReleaseDC(wnd, wndDC);
        }

        /// <summary>
        /// Gets or sets the border style of the list box.
        /// </summary>
        [Browsable(true)]
        public BorderStyle BorderStyle
        {
            get => borderstyle;
            set
            {
                // Each setter in this group repaints only when the value actually changes.
                if (borderstyle != value)
                {
                    borderstyle = value;
                    Invalidate();
                }
            }
        }

        public bool ShowGroups
        {
            get => showgroups;
            set
            {
                if (showgroups != value)
                {
                    showgroups = value;
                    Invalidate();
                }
            }
        }

        public Color GroupColor
        {
            get => groupcolor;
            set
            {
                if (groupcolor != value)
                {
                    groupcolor = value;
                    Invalidate();
                }
            }
        }

        public int DefaultGroupHeight
        {
            get => defaultgroupheight;
            set
            {
                if (defaultgroupheight != value)
                {
                    defaultgroupheight = value;
                    Invalidate();
                }
            }
        }

        public Font GroupFont
        {
            get => groupfont;
            set
            {
                // Compared by reference, so assigning an equal but distinct Font still clears the
                // cached header heights and repaints.
                if (!ReferenceEquals(groupfont, value))
                {
                    groupfont = value;
                    groupheights.Clear();
                    Invalidate();
                }
            }
        }

        public bool DrawDivider
        {
            get => drawdivider;
            set
            {
                if (drawdivider != value)
                {
                    drawdivider = value;
                    Invalidate();
                }
            }
        }

        public Color DividerColor
        {
            get => dividercolor;
            set
            {
                if (dividercolor != value)
                {
                    dividercolor = value;
                    Invalidate();
                }
            }
        }

        public int ItemHeight
        {
            get => itemheight;
            set
            {
                if (itemheight != value)
                {
                    itemheight = value;
                    Invalidate();
                }
            }
        }

        public int ItemWidth
        {
            get => itemwidth;
            set
            {
                if (itemwidth != value)
                {
                    itemwidth = value;
                    Invalidate();
                }
            }
        }

        public Color HighlightColor
        {
            get => highlightcolor;
            set
            {
                if (highlightcolor != value)
                {
                    highlightcolor = value;
                    Invalidate();
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var layers = Layers.AsReadOnly();
            // Keys are handled only when at least one layer exists and Alt is not held; PageUp,
            // PageDown, other keys and Alt combinations go to the base handling.
            if (layers.Count > 0 && (keyData & Keys.Alt) == 0)
            {
                switch (keyData & Keys.KeyCode)
                {
                    case Keys.PageUp:
                    case Keys.PageDown:
                        break;
                    case Keys.Home:
                        // Home and End select the first and last layer in the whole collection,
                        // across all groups.
                        layers[0].Select(true, SelectionReason.Unknown);
                        return true;
                    case Keys.End:
                        layers[layers.Count - 1].Select(true, SelectionReason.Unknown);
                        return true;
                    case Keys.Up:
                        var layers1 = SelectedLayers;
                        if (layers1.Count > 0)
                        {
                            var layer = layers1[0];
                            var cols = ColumnCount;
                            // Moving up goes to the nearest earlier item in the same column, so
                            // items in the first row stay where they are.
                            var index = layer.Index - 1;
                            // The column test compares the Left of each computed Location, so the
                            // scan can cross into the previous group, whose columns start at the
                            // same x positions.
                            while (index >= 0 && layers[index].Location.Left != layer.Location.Left)
                                index--;
                            if (index >= 0)
                                layers[index].Select(true, SelectionReason.Unknown);
                        }
                        return true;
                    case Keys.Left:
                        SelectNext(true);
                        return true;
                    case Keys.Right:
                        SelectNext(false);
                        return true;
                    case Keys.Down:
                        var layers2 = SelectedLayers;
                        if (layers2.Count > 0)
                        {
                            var selected = layers2[0];
                            var columns = ColumnCount;
                            var below = selected.Index + 1;
                            // In a single group with three columns, items sit at x 0, w, 2w, 0, w;
                            // from the second item Down scans forward to the fifth. If no later
                            // layer shares the column, the selection stays where it is.
                            while (below <= layers.Count - 1 && layers[below].Location.Left != selected.Location.Left)
                                below++;
                            if (below <= layers.Count - 1)
                                layers[below].Select(true, SelectionReason.Unknown);
                        }
                        return true;
                    case Keys.Enter:
                    case Keys.Space:
                        var layers3 = SelectedLayers;
                        // Enter and Space act only on a CatalogViewLayer and report it to its item
                        // the same way a mouse release does.
                        if (layers3.Count > 0 && layers3[0] is CatalogViewLayer catalogViewLayer)
                            catalogViewLayer.SelectItem();
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Clears all groups and items from the view.
        /// </summary>
        public void Clear()
        {
            // Groups and their items are not disposed here; Dispose disposes the groups before
            // calling this.
            groupheights.Clear();
            groups.Clear();
            Layers.Clear();
        }

        public void AddGroup(ICatalogViewGroup group)
        {
            // Index records the group's position, which CalcGroupTop uses to sum the heights of
            // earlier groups, so groups need to be added here in display order.
            group.Index = groups.Count;
            groups.Add(group);
            foreach (ICatalogViewItem item in group.Items)
            {
                // An item that already has a layer keeps it; otherwise the new CatalogViewLayer
                // links itself back through item.Layer in its constructor.
                if (item.Layer == null)
                {
                    Layers.Add(new CatalogViewLayer(Layers, item));
                }
                else
                {
                    Layers.Add(item.Layer);
                }
            }
        }

        /// <summary>
        /// Whole item-width columns that fit, never fewer than one: a width of 400 with ItemWidth
        /// 83 gives floor(4.8) = 4, and a width of 50 still gives 1.
        /// </summary>
        internal int ColumnCount => (int)Math.Max(Math.Floor(((float)ClientSize.Width) / ItemWidth), 1);

        internal int RowCount(ICatalogViewGroup group)
        {
            // An empty group still reserves one row; otherwise rows are rounded up, so 10 items in
            // 4 columns take 3 rows.
            float count = group.Items.Length;
            float cols = ColumnCount;
            if (count <= cols)
                return 1;

            return (int)Math.Ceiling(count / cols);
        }

        /// <summary>
        /// Integer division spreads the whole client width over the columns, so 400 pixels over 4
        /// columns gives 100-pixel cells, wider than ItemWidth.
        /// </summary>
        internal int ColumnWidth => ClientSize.Width / ColumnCount;

        internal int GroupHeight(ICatalogViewGroup group)
        {
            if (!ShowGroups)
                return 0;

            object obj = groupheights[group];
            if (obj != null)
                return (int)obj;

            // The name is measured word-wrapped in the client width less 6 pixels on each side.
            // The result is that height plus 10, never below DefaultGroupHeight: with the default
            // of 23, a 16-pixel line gives 26 and a 10-pixel line gives 23.
            string label = group.Name;

            var rect = new Rectangle(0, 0, ClientSize.Width, DefaultGroupHeight);
            rect.Inflate(-6, 0);
            int height = gdi32.DrawText(workdc.DangerousGetHandle(), label, groupfont, ForeColor, rect, DrawTextFlags.WordBreak |
                                                                                                                DrawTextFlags.NoPrefix |
                                                                                                                DrawTextFlags.CalcRect);
            height = Math.Max(DefaultGroupHeight, height + 10);
            groupheights[group] = height;
            return height;
        }

        /// <summary>
        /// Full vertical extent of a group: 10 items in 4 columns with a 23-pixel header and
        /// ItemHeight 66 give 3 × 66 + 23 = 221.
        /// </summary>
        internal int CalcGroupHeight(ICatalogViewGroup group) => RowCount(group) * ItemHeight + GroupHeight(group);

        internal int CalcGroupTop(ICatalogViewGroup group)
        {
            int top = 0;
            // Sums the groups that come before this one by position, so the result holds only
            // while group.Index matches the group's place in groups.
            int count = group.Index;
            for (int n = 0; n < count; n++)
                top += CalcGroupHeight(groups[n]);

            return top;
        }

        protected override void OnPaintCustom(PaintLayeredEventArgs e)
        {
            Graphics g = e.Graphics;

            Pen pen;
            if (DrawDivider)
            {
                pen = new Pen(DividerColor);
                try
                {
                    var cols = ColumnCount;
                    var width = ColumnWidth;
                    // Draws a vertical line at each inner column boundary, over the clip
                    // rectangle's height: 4 columns 100 pixels wide give lines at x 100, 200 and
                    // 300.
                    for (int i = 1; i < cols; i++)
                    {
                        e.Graphics.DrawLine(pen, (float)(i * width), e.ClipRectangle.Top, (float)(i * width), e.ClipRectangle.Bottom);
                    }
                }
                finally
                {
                    pen.Dispose();

                }
            }

            if (ShowGroups)
            {
                int top = 0;
                Brush brush = new SolidBrush(GroupColor);
                pen = new Pen(DividerColor);
                try
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
                    StringFormat format = new StringFormat();
                    try
                    {
                        format.LineAlignment = StringAlignment.Center;
                        format.Alignment = StringAlignment.Near;

                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                        foreach (ICatalogViewGroup group in groups)
                        {
                            // Each band covers only the header height. The text is inset 6 pixels
                            // and centered vertically, matching the rectangle used when measuring
                            // it.
                            Rectangle rect = new Rectangle(0, top, ClientSize.Width, GroupHeight(group));
                            g.FillRectangle(brush, rect);
                            g.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
                            rect.Inflate(-6, 0);
                            Brush b = new SolidBrush(ForeColor);
                            try
                            {
                                g.DrawString(group.Name, GroupFont, b, rect, format);
                            }
                            finally
                            {
                                b.Dispose();
                            }

                            // top advances by the header plus the item rows, so the next band
                            // lands below this group's items, the same sum CalcGroupTop produces.
                            top += CalcGroupHeight(group);
                        }
                    }
                    finally
                    {
                        format.Dispose();
                    }
                }
                finally
                {
                    brush.Dispose();
                    pen.Dispose();
                }
            }

        }

        public override void CalcAutoScroll(bool centerSelection = false, Point? scrollPos = null)
        {
            // updatingsize blocks re-entry while AutoScrollMinSize is being assigned.
            if (updatingsize)
                return;

            // Cached header heights are discarded because a new width can change how group names
            // wrap.
            groupheights.Clear();
            updatingsize = true;
            try
            {
                int scrollWidth = Width - 4;
                int scrollHeight = 0;

                var layers = Layers.AsReadOnly();
                if (layers.Count > 0)
                    scrollHeight = (int)Math.Ceiling(layers[layers.Count - 1].Bottom);

                scrollHeight = Math.Max(scrollHeight, ClientSize.Height);

                // AutoScrollMinSize is reassigned only when the computed size differs from the
                // current stage size.
                if (scrollWidth != StageWidth || scrollHeight != StageHeight)
                {
                    int vScroll = user32.GetSystemMetrics(SystemMetric.SM_CXVSCROLL);
                    AutoScrollMinSize = new(scrollWidth - vScroll, scrollHeight);
                }
            }
            finally
            {
                updatingsize = false;
            }
        }

        #region Events

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Hover follows the pointer only while no button or the right button is held; dragging
            // with any other button clears it.
            if (e.Button == MouseButtons.None || e.Button == MouseButtons.Right)
            {
                HoverLayer = Layers.OnMouseMove(TransformMouseEvent(e));
            }
            else if (HoverLayer != null)
            {
                HoverLayer = null;
            }
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            HoverLayer = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Groups dispose their own items, so thumbnails are released before Clear drops
                // the references.
                foreach (ICatalogViewGroup group in groups)
                {
                    group.Dispose();
                }

                Clear();

                if (groupfont != null)
                {
                    groupfont.Dispose();
                    groupfont = null;
                }
            }

            // Sits outside the disposing check, so the device context is also released when
            // disposing is false.
            if (workdc != null)
            {
                workdc.Dispose();
                workdc = null;
            }

            base.Dispose(disposing);
        }

        protected override bool CanShowBand(MouseEventArgs e) => false;
        #endregion
    }

    /// <summary>
    /// Named container of catalog items; the params constructor sets each item's Group to this
    /// group and adds it, which numbers the items by their position in this group.
    /// </summary>
    public sealed class CatalogViewGroup : ICatalogViewGroup, IDisposable
    {
        readonly CatalogViewItemList items = new CatalogViewItemList();
        string name = "Group";

        public CatalogViewGroup(string name) => this.name = name;

        public CatalogViewGroup(string name, params ICatalogViewItem[] items) : this(name)
        {
            this.name = name;
            foreach (ICatalogViewItem item in items)
            {
                item.Group = this;
                this.items.Add(item);
            }
        }

        public CatalogViewItemList CatalogViewItems => items;

        public string Name
        {
            get => name;
            set => name = value;
        }

        public int Index { get; set; }

        /// <summary>
        /// Returns a new array on each call, a snapshot used for the item counts in RowCount and
        /// for iteration in AddGroup.
        /// </summary>
        public ICatalogViewItem[] Items => items.ToArray();

        bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposing)
        {
            // Items are disposed only on an explicit Dispose and only once; the finalizer path
            // touches no managed objects.
            if (!disposed)
            {
                if (disposing)
                {
                    foreach (ICatalogViewItem item in items)
                    {
                        item.Dispose();
                    }
                }
            }

            disposed = true;
        }

        ~CatalogViewGroup()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Typed wrapper over CollectionBase that holds groups in display order; ToArray copies them
    /// into a new array.
    /// </summary>
    public sealed class CatalogViewGroupList : CollectionBase
    {
        public int Add(ICatalogViewGroup group) => List.Add(group);

        public void Insert(int index, ICatalogViewGroup group) => List.Insert(index, group);

        public void Remove(ICatalogViewGroup group) => List.Remove(group);

        public ICatalogViewGroup this[int index]
        {
            get => (ICatalogViewGroup)List[index];
            set => List[index] = value;
        }

        public int IndexOf(ICatalogViewGroup group) => List.IndexOf(group);

        public bool Contains(ICatalogViewGroup group) => List.Contains(group);

        public void CopyTo(ICatalogViewGroup[] array, int index) => List.CopyTo(array, index);

        public ICatalogViewGroup[] ToArray()
        {
            var array = new ICatalogViewGroup[Count];
            CopyTo(array, 0);
            return array;
        }
    }

    /// <summary>
    /// Base for catalog entries: holds the thumbnail, tooltip and owning group, and forwards
    /// selection to the CatalogViewLayer assigned to Layer.
    /// </summary>
    public abstract class CatalogViewItem : ICatalogViewItem, IDisposable
    {
        protected ICatalogViewGroup group;
        protected string tooltip = string.Empty;
        protected Image image;

        protected CatalogViewItem()
        {
        }

        public void Select() => Select(SelectionReason.Unknown);

        public void Deselect() => Deselect(SelectionReason.Unknown);

        public ICatalogViewGroup Group
        {
            get => group;
            set => group = value;
        }

        public int Index { get; set; }

        public Image Thumbnail => image;

        public string Tooltip => tooltip;

        public virtual CatalogViewLayer Layer { get; set; }

        public virtual bool Selected => this.Layer != null && Layer.Selected;

        /// <summary>
        /// With no layer assigned, selecting or deselecting does nothing and Selected stays false.
        /// </summary>
        void SetSelected(bool select, ulong reason)
        {
            var layer = Layer;
            if (layer != null)
            {
                if (select)
                    layer.Select(reason);
                else
                    layer.Deselect(reason);
            }
        }

        public void Select(ulong reason) => SetSelected(true, reason);

        public void Deselect(ulong reason) => SetSelected(false, reason);

        /// <summary>
        /// Empty hook that CatalogViewLayer.SelectItem calls with no arguments; subclasses override
        /// it to react when the item is chosen.
        /// </summary>
        public virtual void SelectionChange(params object[] values)
        {
        }

        bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Disposing releases the thumbnail image and drops the group reference; the
                // finalizer path does neither.
                if (disposing)
                {
                    group = null;
                    image?.Dispose();
                    image = null;
                }
            }

            disposed = true;
        }

        ~CatalogViewItem()
        {
            Dispose(false);
        }
    }

    public sealed class CatalogViewItemList : CollectionBase
    {
        public CatalogViewItemList()
        {
        }

        /// <summary>
        /// Stores the list position in item.Index, which CatalogViewLayer.Location uses as the
        /// item's slot within its group.
        /// </summary>
        public int Add(ICatalogViewItem item)
        {
            item.Index = List.Add(item);
            return item.Index;
        }

        public void Remove(ICatalogViewItem item) => List.Remove(item);

        public ICatalogViewItem this[int index]
        {
            get => (ICatalogViewItem)List[index];
            set => List[index] = value;
        }

        public int IndexOf(ICatalogViewItem item) => List.IndexOf(item);

        public bool Contains(ICatalogViewItem item) => List.Contains(item);

        public void CopyTo(ICatalogViewItem[] array, int index) => List.CopyTo(array, index);

        public ICatalogViewItem[] ToArray()
        {
            var array = new ICatalogViewItem[Count];
            CopyTo(array, 0);
            return array;
        }
    }

    public class CatalogViewLayer : Layer
    {
        #region Attributes
        /// <summary>
        /// A horizontal strip of five equal frames shared by every layer: frame 0 normal, 1 hover,
        /// 2 selected, 3 pressed or hovered while selected, and 4 an overlay drawn over the
        /// thumbnail while pressed.
        /// </summary>
        static readonly Bitmap backimage = (Bitmap)Resources.GetSharedImage("CatalogItem.png");
        /// <summary>
        /// Set when the selection changes instead of raising the event at once; OnMouseUp reads and
        /// resets it.
        /// </summary>
        bool selectionchanged;
        #endregion

        public CatalogViewLayer()
        {
        }

        public CatalogViewLayer(ICatalogViewItem item) : this()
        {
            Tag = item;
            // The layer keeps the item in Tag and the item points back to the layer, so each can
            // reach the other.
            item.Layer = this;
        }

        public CatalogViewLayer(Layers layers, ICatalogViewItem item) : base(layers)
        {
            Tag = item;
            item.Layer = this;
        }

        protected CatalogView CatalogView => (CatalogView)StageContext;

        ICatalogViewItem Item => (ICatalogViewItem)Tag;

        /// <summary>
        /// The position is computed each time from the view rather than stored. The slot gives row
        /// floor(Index / cols) and column Index minus row × cols. With 4 columns 100 pixels wide,
        /// Index 6 sits in row 1, column 2, at left 200 and top = group top + header + 66.
        /// </summary>
        public override RectangleF Location
        {
            get
            {
                ICatalogViewGroup group = Item.Group;
                int count = group.Items.Length;
                float cols = CatalogView.ColumnCount;
                float wid = CatalogView.ColumnWidth;
                float left = wid * Item.Index;
                float top = CatalogView.CalcGroupTop(Item.Group);
                float height = CatalogView.GroupHeight(Item.Group);
                top += height;
                if (cols <= Item.Index)
                {
                    int n = (int)Math.Floor(((float)(Item.Index / cols)));
                    top += CatalogView.ItemHeight * n;
                    float index = Item.Index - (n * cols);
                    left = wid * index;
                }
                return new RectangleF(left, top, CatalogView.ColumnWidth, CatalogView.ItemHeight);
            }
            // Writes the computed rectangle back to the base and ignores the assigned value.
            set => base.Location = Location;
        }

        public override bool CanSelect => true;

        public ICatalogViewGroup Group => Item.Group;

        #region Overridden Events
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Invalidate followed by Update repaints the pressed frame at once instead of waiting
            // for the next paint cycle.
            base.OnMouseDown(e);
            Invalidate();
            CatalogView.Update();
        }

        public void SelectItem()
        {
            // Calls the base handler directly because this class's override only sets the deferred
            // flag.
            base.OnSelectionChanged(new LayerSelectionEventArgs(this, SelectionReason.Unknown));
            Item.SelectionChange();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Invalidate();
            // A selection change recorded during the press is reported on release: the flag is
            // reset, the focused layer cleared and SelectItem called.
            if (selectionchanged)
            {
                selectionchanged = false;
                Layers.FocusedLayer = null;
                SelectItem();
            }
            CatalogView.Update();
        }

        protected override void OnPaintLayer(PaintLayerEventArgs e) => OnPaint(e);

        protected override void OnPaint(PaintLayerEventArgs e)
        {
            base.OnPaint(e);

            Rectangle bounds = Rectangle.Truncate(e.Bounds);
            Graphics g = e.Graphics;
            Brush brush = new SolidBrush(((CatalogView)e.ImageContext).BackColor);
            try
            {
                g.FillRectangle(brush, bounds);

                var image = Item.Thumbnail;
                // Without a thumbnail, only the background fill is drawn.
                if (image == null)
                    return;

                var imageBounds = new Rectangle(bounds.Left + (bounds.Width - image.Width) / 2,
                                                bounds.Top + (bounds.Height - image.Height) / 2,
                                                image.Width, image.Height);

                // The thumbnail is drawn centered at its pixel size unless it exceeds the cell
                // less 6 pixels across or 10 down. Larger images are scaled from their size in
                // inches: a 100 × 66 cell and a 200 × 100 image at 96 dpi give about 2.08 × 1.04
                // inches, a ratio of min(94 / 2.08, 56 / 1.04) ≈ 45.1, and a drawn size of 94 × 47
                // centered at offsets 3 and 9.
                if (image.Width > bounds.Width - 6 || image.Height > bounds.Height - 10)
                {
                    SizeF dimensions = new SizeF(image.Width / image.HorizontalResolution, image.Height / image.VerticalResolution);
                    float ratio = Math.Min((bounds.Width - 6) / dimensions.Width, (bounds.Height - 10) / dimensions.Height);
                    dimensions.Width *= ratio;
                    dimensions.Height *= ratio;

                    int imageWidth = (int)dimensions.Width;
                    int imageHeight = (int)dimensions.Height;

                    imageBounds = new Rectangle(bounds.Left + (bounds.Width - imageWidth) / 2,
                                                bounds.Top + (bounds.Height - imageHeight) / 2,
                                                imageWidth, imageHeight);
                }

                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                var color = Color.FromArgb(141, 148, 157);
                // A frame is a fifth of the strip's width, bx selects the frame's x offset, and
                // color sets the thumbnail's border.
                var width = backimage.Width / 5;
                var bx = 0;

                if (IsMouseDown)
                {
                    bx = width * 3;
                    color = Color.FromArgb(198, 143, 109);
                }
                else if (IsHover)
                {
                    bx = width;
                    color = Color.FromArgb(98, 108, 129);
                    if (Selected)
                    {
                        bx = width * 3;
                        color = Color.FromArgb(98, 108, 129);
                    }
                }
                else if (Selected)
                {
                    bx = width * 2;
                    color = Color.FromArgb(98, 108, 129);
                }

                var bb = bounds;
                // The background frame is shrunk by one pixel at the top and bottom of the cell.
                bb.Inflate(0, -1);
                ImagingHelper.StretchDraw(g, bb, new Rectangle(bx, 0, width, backimage.Height), backimage);

                g.DrawImage(image, imageBounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                Pen pen = new Pen(color);
                try
                {
                    g.DrawRectangle(pen, imageBounds);
                }
                finally
                {
                    pen.Dispose();
                }

                // While the mouse is down, frame 4 is stretched over the finished thumbnail as an
                // overlay.
                if (IsMouseDown)
                {
                    bx = width * 4;
                    ImagingHelper.StretchDraw(g, bb, new Rectangle(bx, 0, width, backimage.Height), backimage);
                }

            }
            finally
            {
                brush.Dispose();
            }
        }
        #endregion

        #region Public Properties
        public override bool CanMove => false;

        /// <summary>
        /// The getter always returns the item's tooltip; a value assigned here goes to the base and
        /// is not returned by this property.
        /// </summary>
        public override string Tooltip
        {
            get => Item.Tooltip;
            set => base.Tooltip = value;
        }

        protected override Handles DefaultSizeHandles => Handles.TopLeft;

        #endregion Public Properties

        /// <summary>
        /// Only sets the flag that OnMouseUp checks, deferring the notification.
        /// </summary>
        protected override void OnSelectionChanged(LayerSelectionEventArgs e) => selectionchanged = true;

        protected override void SetSelectedCore(LayerSelectionEventArgs e)
        {
            // Re-selecting a layer that is already selected still sets the flag, so a later
            // OnMouseUp still calls SelectItem for it.
            if (e.Select && Selected)
                OnSelectionChanged(e);

            base.SetSelectedCore(e);

            // Every selection scrolls the layer into view, including selections made from the
            // keyboard.
            if (e.Select)
            {
                CatalogView.ScrollLayerIntoView(this);
            }
        }
    }

    /// <summary>
    /// Link label whose text is centered horizontally with no left margin, with its focus and hover
    /// rectangles recomputed around the centered text.
    /// </summary>
    public sealed class CenteredLinkLabelEx : LinkLabelEx
    {
        protected override TextFormatFlags TextFormatFlags => base.TextFormatFlags | TextFormatFlags.HorizontalCenter;

        public CenteredLinkLabelEx()
        {
            LeftMargin = 0;
        }

        protected override Rectangle GetFocusRectangle(Rectangle drawRectangle)
        {
#pragma warning disable CA1416 // Validate platform compatibility
            SizeF textSize = TextSize;
#pragma warning restore CA1416
            // The focus box is the text width centered in drawRectangle and is two pixels taller
            // than the text.
            return Rectangle.Round(new RectangleF(drawRectangle.X + (drawRectangle.Width - textSize.Width) / 2,
                                                  (drawRectangle.Height - textSize.ToSize().Height - 2f) / 2f,
                                                  textSize.Width, textSize.ToSize().Height + 2));
        }

        protected override Rectangle GetHoverRectangle()
        {
#pragma warning disable CA1416 // Validate platform compatibility
            SizeF textSize = TextSize;
#pragma warning restore CA1416
            // The hover box is centered in the client area and is three pixels wider than the
            // text.
            return Rectangle.Round(new RectangleF(ClientRectangle.Left + (ClientRectangle.Width - textSize.Width) / 2,
                                                  ClientRectangle.Top + (ClientRectangle.Height - textSize.Height) / 2,
                                                  textSize.Width + 3, textSize.Height));
        }

        protected override void OnClick(EventArgs e)
        {
            // A click is passed on only when its arguments are EventArgs.Empty or the pointer is
            // inside the control.
            if (ReferenceEquals(e, EventArgs.Empty) || IsMouseInControl)
                base.OnClick(e);
        }
    }
}
