using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Represents a group of <see cref="ImportChildControl"/> Style items
    /// </summary>
    public sealed class ImportGroupControl : ImportViewBaseControl
    {
        private List<ImportChildControl> children;

        /// <summary>
        /// This allows the group to cache the current height so we can 
        /// delay setting the height and thus re-layout the lot
        /// upon final expansion, this allows us to animate slightly
        /// by enlarging the group height enough for the fade out/fade in
        /// </summary>
        private int currentheight;

        /// <summary>
        /// The height of our group header
        /// </summary>
        public const int GroupHeaderHeight = 30;

        /// <summary>
        /// Stores whether we are currently collapsed or not
        /// </summary>
        private bool collapsed;

        /// <summary>
        /// The size of the rect that displays the collapse/expand arrow button
        /// </summary>
        private const int CollapseRectSize = 10;

        /// <summary>
        /// The area in which the collapse expand arrow is drawn and clicked
        /// </summary>
        private Rectangle collapseArrowRect;

        /// <summary>
        /// Occurs when the group has been expanded or collapsed
        /// </summary>
        public event EventHandler OnCollapsed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportGroupControl"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ImportGroupControl(IImportItem item)
            : base(item)
        {
            // The font size is given in pixels so header text keeps the same pixel height whatever
            // the screen DPI.
            Font = new DeviceIndependentFont(MetroTheme.Fontname, MetroTheme.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Space)
            {
                Selected = true;
            }
            // Ctrl+A selects everything only in multi-select views; with any other modifier held,
            // nothing happens.
            if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control && View.AllowMultiSelect)
            {
                View.SelectAll();
            }
        }

        /// <summary>
        /// Gets the children items.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        public List<ImportChildControl> Children
        {
            // The list is created on first access, so a group with no children yields an empty
            // list, never null.
            get { return children ??= new List<ImportChildControl>(); }
        }

        /// <summary>
        /// Notifies parents (ImportGroupViewPanel specifically that this selected state has changed so that
        /// we can manaually handle single selection through messages when single click to select is enabled)
        /// </summary>
        protected override void NotifySelectionChange()
        {
            // Only in multi-select single-click mode does the group push its state down to the
            // children; other modes manage child selection elsewhere.
            if (View != null && View.AllowMultiSelect && View.SingleClickToSelect)
            {
                //then we toggle the children so that we can manage those messages ourself via OnChildSelectionChanged
                SelectAllChildren(Selected);
                Invalidate();
            }
        }
        public void AddChild(IImportItem item, int tabidx)
        {
            // Setting Parent here adds the child to this group's controls; it is placed only when
            // RepositionChildren runs.
            var child = new ImportChildControl(this, item) { TabIndex = tabidx, Parent = this };
            Children.Add(child);
        }

        /// <summary>
        /// Used externally to begin adding children.
        /// </summary>
        public void BeginAddChildren()
        {
        }

        

        /// <summary>
        /// Ends the add children.
        /// </summary>
        public void EndAddChildren()
        {
            RepositionChildren();
            // The height is set through the new Height property and cached as well, so the cache
            // matches the height just applied.
            Height = CalculatedHeight;
            currentheight = CalculatedHeight;
            // While Sizing is set, layout still happens but listeners are not told, which avoids a
            // relayout storm during a resize.
            if (Sizing) return;
            NotifyCollapsed(this);
        }
        
        public bool Sizing { get; set; }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Every size change relays the children and recalculates height; setting Height inside
            // EndAddChildren can raise this again until the height settles.
            EndAddChildren();
        }

        /// <summary>
        /// Gets the number of columns.
        /// </summary>
        /// <value>
        /// The columns.
        /// </value>
        public int Columns
        {
            // Integer division drops the leftover width, and at least one column is kept even when
            // the group is narrower than a child.
            get { return Math.Max(1, Width / View.ChildWidth); }
        }

        /// <summary>
        /// Gets the number of rows.
        /// </summary>
        public int Rows
        {
            // Rounds up and never drops below one, so an empty group still reports one row; 7
            // children in 3 columns gives 3 rows.
            get { return (int)Math.Max(1, Math.Ceiling((float)Children.Count / (float)Columns)); }
        }

        /// <summary>
        /// Keep the rectangles of each of our buttons up to date
        /// </summary>
        public void RepositionChildren()
        {
            SuspendLayout();
            try
            {
                // With headers hidden, a 2 pixel top margin replaces the header band.
                var groupheaderheight = View.ShowGroupHeaders ? GroupHeaderHeight + CollapseRectSize: 2;
                var wasted = ClientSize.Width % View.ChildWidth;
                // The leftover width is shared among the gaps at both edges and between the
                // columns: 50 px spare over 4 columns gives 5 gaps of 10 px.
                var gutter = (int)Math.Round(wasted / (float)(Columns + 1));
                var i = 0;
                foreach (var child in Children)
                {
                    child.Parent = this;
                    var row = i / Columns;
                    var col = i % Columns;
                    var x = AutoScrollPosition.X + (col * View.ChildWidth) + ((col + 1) * gutter);
                    // Rows are spaced by the child height plus CollapseRectSize, which gives a
                    // fixed 10 px vertical gap.
                    var y = AutoScrollPosition.Y + (row * (View.ChildHeight + CollapseRectSize));
                    child.Location = new Point(x, y + groupheaderheight);
                    // Row and Col are stored so that GetChildAtColRow can find neighbours for
                    // keyboard moves.
                    child.Row = row;
                    child.Col = col;
                    
                    i++;
                }
            }
            finally
            {
                ResumeLayout();
                PerformLayout();
            }
        }

        /// <summary>
        /// Gets the bottom of our control
        /// </summary>
        /// <value>
        /// The bottom.
        /// </value>
        public override int Bottom
        {
            // Bottom uses the calculated height rather than the real bounds, so parents can stack
            // groups before the height has been applied.
            get { return Top + CalculatedHeight; }

        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// 
        /// The height.
        /// </value>
        public new int Height
        {
            set { base.Height = value; }
            get
            {
                // A zero cache means no height has been worked out yet; it is computed and applied
                // on first read.
                if (currentheight == 0)
                {
                    currentheight = CalculatedHeight;
                    base.Height = currentheight;
                }
                return currentheight;
            }
        }

        /// <summary>
        /// Updates the state of hot.
        /// </summary>
        private void UpdateHot()
        {
            var pos = new Rectangle(PointToClient(Cursor.Position), new Size(1, 1));
            var y = pos.Y;
            // Hot only covers the header band, from 0 to GroupHeaderHeight inclusive.
            Hot = y >= 0 && y <= GroupHeaderHeight;
            Invalidate();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseEnter"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            UpdateHot();
        }

        /// <summary>
        /// Gets thE DisplayRectangle
        /// </summary>
        /// <value>
        /// The display rectangle.
        /// </value>
        private Rectangle ChildrenRect
        {
            get
            {
                var left = 0;
                var right = 0;
                var bottom = 0;
                var top = View.ShowGroupHeaders ? GroupHeaderHeight + CollapseRectSize : 2;
                // When collapsed, only the header band counts; this rectangle uses Top, unlike the
                // child-relative coordinates below.
                if (Collapsed) return new Rectangle(left, Top, Width, top);
                foreach (var child in Children)
                {
                    // Top only moves up if a child sits above the header offset, for example when
                    // scrolled.
                    if (child.Top < top) top = child.Top;
                    if (child.Left < left) left = child.Left;
                    if (child.Right > right) right = child.Right;
                    if (child.Bottom > bottom) bottom = child.Bottom;
                }
                // Padding is added below the lowest child: the header plus two gaps with headers
                // shown, one gap without.
                return new Rectangle(left, top, right - left, bottom - top + (View.ShowGroupHeaders ? GroupHeaderHeight + CollapseRectSize * 2 : CollapseRectSize));

            }
        }


        

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ImportViewBaseControl"/> is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if selected; otherwise, <c>false</c>.
        /// </value>
        public override bool Selected
        {
            get { return base.Selected; }
            set
            {
                // In single-select views the group itself can never be selected, so header clicks
                // and Space do nothing.
                if (View != null && !View.AllowMultiSelect) return;
                base.Selected = value;
                // In multi-select mode without single-click, only the group flag changes;
                // otherwise every child follows it.
                if (View != null &&  View.AllowMultiSelect && !View.SingleClickToSelect) return;
                SelectAllChildren(value);
            }
        }

        
        /// <summary>
        /// Gets a list representing the selected children of this group
        /// </summary>
        /// <returns></returns>
        public List<ImportChildControl> SelectedChildren()
        {
            return Children.Where(item => item.Selected).ToList();
        }

        ///  <summary>
        ///  Gets the selected children count.
        ///  </summary>
        ///  <value>
        ///  The selected children count.
        ///  </value>
        public int SelectedChildrenCount
        {
            get { return Children.Count(item => item.Selected); }
        }

        /// <summary>
        /// Selects all children and sets the groups selection to match.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        private void SelectAllChildren(bool value)
        {
            foreach (var child in Children)
            {
                
                child.Selected = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is collapsed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if collapsed; otherwise, <c>false</c>.
        /// </value>
        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                collapsed = value;
                foreach (var child in Children)
                {
                    // Children are hidden rather than removed, so their positions and selection
                    // survive collapsing.
                    child.Visible = !collapsed;
                }
                Height = CalculatedHeight;
                currentheight = CalculatedHeight;
                NotifyCollapsed(this);
            }
        }

        /// <summary>
        /// Gets the height that our control should be at when taking into account its GroupHeader and Children
        /// </summary>
        /// <value>
        /// The height of the calculated.
        /// </value>
        private int CalculatedHeight
        {
            get
            {
                // A group is never shorter than its header plus the gap; with headers hidden it
                // can shrink to its children.
                return Math.Max(ChildrenRect.Height, View.ShowGroupHeaders ? GroupHeaderHeight + CollapseRectSize : 0);
            }
        }

        /// <summary>
        /// Notifies the collapsed.
        /// </summary>
        /// <param name="group">The group.</param>
        private void NotifyCollapsed(ImportGroupControl group)
        {
            if (OnCollapsed != null)
            {
                OnCollapsed(group, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the child double clicked.
        /// </summary>
        /// <param name="item">The item.</param>
        public void NotifyChildDoubleClicked(object item)
        {
            if (item is ImportChildControl && View != null)
            {
                View.NotifyChildDoubleClicked(item);
            }
            else
            {
                // Double-clicks from anything but a child are passed on only while headers are
                // shown.
                if (View != null && !View.ShowGroupHeaders) return;
                View?.NotifyChildDoubleClicked(item);
            }
        }

        /// <summary>
        /// Gets the area in which our arrow is clicked
        /// </summary>
        /// <value>
        /// The collapse arrow rect.
        /// </value>
        private Rectangle CollapseArrowRect
        {
            get
            {
                if (collapseArrowRect.IsEmpty)
                {
                    // Built lazily at a fixed spot in the header, 10 px in and 12 px down, with a
                    // 10 px square.
                    collapseArrowRect = new Rectangle(CollapseRectSize, 12, CollapseRectSize, CollapseRectSize);
                }
                return collapseArrowRect;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:MouseDoubleClick"/> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // A double-click anywhere in the header toggles collapse, not only on the arrow.
            if (GetClickedArea(e).IntersectsWith(new Rectangle(0, 0, Width, GroupHeaderHeight))) Collapsed = !Collapsed;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseClick" /> event.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs" /> instance containing the event data.</param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            Focus();
            if (View != null && !View.ShowGroupHeaders) return;
            if (e.Button == MouseButtons.Left)
            {
                var area = GetClickedArea(e);
                // The arrow is tested first so that clicking it toggles collapse and does not also
                // toggle selection.
                if (area.IntersectsWith(CollapseArrowRect))
                {
                    Collapsed = !Collapsed;
                }
                else if (area.IntersectsWith(new Rectangle(0, 0, Width, GroupHeaderHeight)))
                {
                    Selected = !Selected;
                }
                else if (View != null && View.AllowClearAllOnBackgroundSelect && View.AllowNoSelection && View.SingleClickToSelect)
                {
                    View.SelectNone();
                }

                Invalidate();
            }
        }

        private Rectangle GetClickedArea(MouseEventArgs e)
        {
            // The click point is widened into a 6x13 box so a near-miss on the small arrow still
            // counts.
            return new Rectangle(e.X, e.Y, 6, 13);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (View != null && !View.ShowGroupHeaders) return;
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            var bounds = ClientRectangle;
            bounds.Height = GroupHeaderHeight;
            using (var buttonNormal = new SolidBrush(MetroTheme.ColorTable.ButtonNormalColor))
            {
                e.Graphics.FillRectangle(buttonNormal, bounds);
            }
            using (var format = new StringFormat())
            {
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.FormatFlags = StringFormatFlags.LineLimit | StringFormatFlags.NoWrap;
                var textbounds = bounds;
                // The text starts after the arrow column: 2 * 10 + 6 = 26 px from the left, and
                // the width shrinks by the same amount.
                textbounds.Offset(CollapseRectSize * 2 + 6, 0);
                textbounds.Width -= (CollapseRectSize * 2) + 6;

                using (var textbrush = new SolidBrush(MetroTheme.ColorTable.ButtonTextColor))
                {
                    e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    //we want it to be ClearType if it can be
                    e.Graphics.DrawString(Name, Font, textbrush, textbounds, format);
                }
            }
            var d = Collapsed ? ArrowDirection.Right : ArrowDirection.Down;
            // The arrow shifts 1 px depending on direction, presumably to keep each shape centred
            // in the same box.
            var loc = Collapsed ? new Point(CollapseArrowRect.Left + 1, CollapseArrowRect.Top) : new Point(CollapseArrowRect.Left, CollapseArrowRect.Top + 1);
            MetroRenderer.DrawDropDownArrow(e.Graphics, loc, MetroTheme.ColorTable.ButtonTextColor, d);
        }

        

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (View != null && !View.ShowGroupHeaders) return;
            UpdateHot();

        }
        #region Public Methods

        /// <summary>
        /// Deselects the group.
        /// </summary>
        /// <param name="selectedchildren">The selectedchildren.</param>
        public void DeselectGroup(List<ImportChildControl> selectedchildren)
        {
            foreach (var child in Children)
            {
                // Messages are frozen so that clearing these children does not send
                // selection-change notices back through the view.
                if (!selectedchildren.Contains(child))
                {
                    child.FreezeMessages();
                    try
                    {
                        child.Selected = false;
                    }
                    finally
                    {
                        child.ResumeMessages();
                    }
                }
            }
            Invalidate();
        }

        #endregion

        internal ImportChildControl GetChildAtColRow(int col, int row)
        {
            // Returns null when no child sits at that cell, for example past the end of a partly
            // filled last row.
            return Children.FirstOrDefault(child => child.Row == row && child.Col == col);
        }
        
    }
}
