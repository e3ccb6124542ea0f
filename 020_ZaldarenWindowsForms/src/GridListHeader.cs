/*
 * Lays out and paints the column header row of a GridList. GridListHeader keeps one
 * GridListHeaderItem per column, placed side by side after the numbering column and sized from the
 * grid's column widths, and it rebuilds that layout when the columns or its size change. Each item
 * paints either its column's header image or its title. When the item sits in a data row, it also
 * draws link markers and an anchor arrow around the numbering column. The header row and its items
 * refuse drops.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Resources;
using System.Reflection;

namespace Zaldaren.Windows.Forms
{
    public sealed class GridListHeader : GridListRowBase
    {
        public GridListHeader(GridList gridList) : base(gridList)
        {
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            drgevent.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Header items created for the columns, indexed by column position. Items are added but
        /// never removed, so the list can hold more items than the current column count.
        /// </summary>
        private ArrayList headerItems = new ArrayList();

        public void FocusHeader()
        {
            // Focuses the header by simulating a left press on its first item, which happens only
            // when the grid allows header selection.
            if (this.Items.Count > 0 && GridList.AllowHeaderSelection)
            {
                if (this.Items[0] is GridListHeaderItem)
                {
                    var gridListHeaderItem = (GridListHeaderItem)this.Items[0];
                    gridListHeaderItem.NotifyMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                }
            }
        }

        public override GridListColumn[] Columns
        {
            get { return this.gridlistcolumns; }
            set
            {
                this.SuspendLayout();
                this.gridlistcolumns = value;
                if (this.useNumbering)
                {
                    // AddNumberingCol runs before the items are counted.
                    this.AddNumberingCol(false);
                }
                if (this.gridlistcolumns != null)
                {
                    int index = 0;
                    // Creates items only until there is one per column. Items left over from a
                    // longer earlier column set are kept, and the loop below does not update them.
                    while (this.headerItems.Count < this.gridlistcolumns.Length)
                    {
                        var item = new GridListHeaderItem(this);
                        item.IndexInRow = index++;
                        this.Items.Add(item);
                        this.headerItems.Add(item);
                    }
                }
                this.SetColumnWidths();
                this.ResumeLayout();
            }
        }

        internal void SetColumnWidths()
        {
            if (this.gridlistcolumns == null)
            {
                return;
            }
            var cws = GridList.ColumnWidths;
            // Layout starts after the numbering column when there is one. Hidden columns take the
            // current x but do not advance it. With a numbering width of 30, widths of 100, 80 and
            // 60, and the middle column hidden, the lefts are 30, 130 and 130.
            int x = 0;
            if (this.useNumbering)
            {
                x = this.GridList.NumberingWidth;
            }
            for (int i = 0; i < this.gridlistcolumns.Length; i++)
            {
                GridListHeaderItem item = (GridListHeaderItem)this.headerItems[i];
                GridListColumn c = Columns[i];
                item.Width = cws[i];
                item.Title = c.Title;
                // Every column except the last draws a divider.
                item.HasDivider = i < this.gridlistcolumns.Length - 1;
                item.Visible = c.Visible;
                item.CenterText = c.CenterText;
                item.Column = c;
                item.Height = this.Height;

                item.Left = x;
                if (item.Visible)
                {
                    x += item.Width;
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Item heights and positions depend on the row size, so they are laid out again
            // whenever the size changes.
            base.OnSizeChanged(e);
            this.SuspendLayout();
            this.SetColumnWidths();
            this.ResumeLayout();
        }
    }




    internal sealed class GridListHeaderItem : GridListItemBase
    {
        /// <summary>
        /// Title inset from the item's left edge, ignored when the text is centred.
        /// </summary>
        private int titleX = 11;
        private string title = string.Empty;

        #region Construction

        public GridListHeaderItem(GridListRowBase row) : base(row)
        {
        }

        #endregion
        #region Protected methods
        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        #endregion

        #region Public Methods

        public string Title
        {
            get { return title; }

            set
            {
                title = value;
            }
        }

        /// <summary>
        /// When set, the title is drawn in the numbering column font instead of the column header
        /// font.
        /// </summary>
        internal bool Bold { get; set; }

        internal bool CenterText { get; set; }

        public override void NotifyPaint(PaintEventArgs e)
        {
            base.NotifyPaint(e);

            if (!Visible)
            {
                return;
            }

            var g = e.Graphics;

            var rectangle = new Rectangle(this.Left + this.titleX, 0, this.Width, this.Height - 1);
            if (this.CenterText)
            {
                rectangle.X = Left;
            }

            if (this.Column != null)
            {
                // A column with a header image shows only the image, vertically centred at the
                // item's left, and skips the title and any markers.
                if (Column.HeaderImage != null)
                {
                    var size = Size.Round(Column.HeaderImage.DisplaySize(g));
                    var imageRectangle = Rectangle.Round(((RectangleF)rectangle).RelativeCenterVertically(new Rectangle(Point.Empty, Column.HeaderImage.Size)));
                    imageRectangle.Offset(rectangle.Left, 0);
                    g.DrawImage(Column.HeaderImage, imageRectangle);
                    return;
                }
            }

            if (this.title.Length > 0)
            {
                var font = this.GridList.Appearance.ColumnHeaderFont;
                if (this.Bold)
                {
                    font = this.GridList.Appearance.NumberingColumnFont;
                }                
                GridList.DrawCenteredText(g,title, font, this.GridList.Appearance.ItemText, rectangle,CenterText);
                // Link markers are drawn only when this item belongs to a data row whose group is
                // randomized. They are centred in the numbering column, one at the top for a link
                // to the item above and one at the bottom for a link to the item below.
                if (this.Row is GridListRow)
                {
                    var row = (GridListRow)Row;
                    if (row.Item != null)
                    {
                        if ((row.Item.Link & Zaldaren.Enums.GridListItemLinkType.above) > 0 && row.Group.Randomize)
                        {
                            var depthQuestionSeparatorBottom = (Bitmap)GDICache.GetImage(Assembly.GetExecutingAssembly(), "Zaldaren.Windows.Forms.Resources.LinkBottom.png");
                            var numberingColWidth = GridList.NumberingWidth;
                            var left = numberingColWidth / 2 - depthQuestionSeparatorBottom.Width / 2;
                            g.DrawImage(depthQuestionSeparatorBottom, left, 0, depthQuestionSeparatorBottom.Width, depthQuestionSeparatorBottom.Height);
                        }
                        if ((row.Item.Link & Zaldaren.Enums.GridListItemLinkType.below) > 0 && row.Group.Randomize)
                        {
                            var depthQuestionSeparatorTop = (Bitmap)GDICache.GetImage(Assembly.GetExecutingAssembly(), "Zaldaren.Windows.Forms.Resources.LinkTop.png");
                            var numberingColWidth = GridList.NumberingWidth;
                            var left = numberingColWidth / 2 - depthQuestionSeparatorTop.Width / 2;
                            g.DrawImage(depthQuestionSeparatorTop, left, Height - depthQuestionSeparatorTop.Height, depthQuestionSeparatorTop.Width, depthQuestionSeparatorTop.Height);
                        }
                        
                        if (row.GridList.ShowItemLinks)
                        {
                            if ((row.Item.Link & Zaldaren.Enums.GridListItemLinkType.anchored) > 0)
                            {
                                // An anchored item shows an arrow centred on the numbering
                                // column's right edge, either when it has no group or when its
                                // group is randomized.
                                if (row.Group == null || (row.Group != null && row.Group.Randomize))
                                {
                                    var button = (Bitmap)StockResources.GetSharedImage(StockImages.CollapseArrowRight);
                                    var imageX = GridList.NumberingWidth - button.Width / 2;
                                    var imageY = Height / 2 - button.Height / 2;
                                    g.DrawImage(button, imageX, imageY, button.Width, button.Height);
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void DrawBackground(PaintEventArgs e)
        {

            using (var sb = new SolidBrush(MetroTheme.ColorTable.GridlistHeaderBackColor))
            {
                e.Graphics.FillRectangle(sb, this.Location);
            }
        }

        public override void NotifyDragOver(DragEventArgs drgevent)
        {
            // Items in the column header row refuse drops. Items in other rows use the base
            // handling.
            if (this.Row is GridListHeader)
            {
                drgevent.Effect = DragDropEffects.None ;
                return;
            }
            base.NotifyDragOver(drgevent);
        }

        #endregion
    }
}
