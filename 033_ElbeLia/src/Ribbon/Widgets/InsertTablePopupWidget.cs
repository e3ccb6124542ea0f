/*
 * Grid picker shown in a popup for choosing the size of a new table. Mouse moves set
 * MouseLocation, which may invalidate the widget. Each repaint in DrawTable recounts
 * RequestedColumnCount and RequestedRowCount from the cells up and left of the pointer, fills
 * those cells and writes a "columns x rows" caption. A click above the caption strip hides the
 * parent popup and runs the command with the counts from the last paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Popup = Zaldaren.Ribbon.Items.Menuing.Popup;

namespace ElbeLia.Ribbon.Widgets
{
    [ToolboxItem(false)]
    internal sealed class InsertTablePopupWidget : Zaldaren.Ribbon.Items.Label
    {
        private const int CellBorderWidth = 2;
        private const int CellDimension = 20;

        private Point mouseLocation;

        public uint RequestedColumnCount { get; private set; }

        public uint RequestedRowCount { get; private set; }

        private Point MouseLocation
        {
            get => mouseLocation;
            set
            {
                mouseLocation = value;
                // Bounds of the block selected at the last paint; its width and height are the
                // block's right and bottom edges.
                Rectangle currentSelectionBounds = CalculateCurrentSelectionBounds();

                // While the pointer stays within the last selected cell (within one CellDimension
                // of the block's right and bottom edges), nothing is redrawn because the counts
                // could not change.
                if (mouseLocation.X < currentSelectionBounds.Width 
                    && mouseLocation.X > currentSelectionBounds.Width - CellDimension 
                    && mouseLocation.Y < currentSelectionBounds.Height 
                    && mouseLocation.Y > currentSelectionBounds.Height - CellDimension)
                    return;

                // Movement over the caption strip does not repaint, so the selection keeps its
                // last size there.
                if (PointIsAboveTableCells(mouseLocation))
                {
                    InvalidateDrawing();
                }
            }
        }

        private readonly uint columnCount;
        private readonly uint rowCount;
        private readonly ICommand command;

        public InsertTablePopupWidget(uint columnCount, uint rowCount, ICommand command)
        {
            this.columnCount = columnCount;
            this.command = command;
            this.rowCount = rowCount;

            this.Font = MetroTheme.DefaultFont;
            this.Margin = new WidgetEdges(4);
            this.ShowText = true;
            this.TabStop = true;
            this.TextContentRelation = TextContentRelation.Vertical;
        }

        public void Reset()
        {
            // With the counts zeroed and the pointer at Point.Empty, DrawTable falls back to a
            // point 10 px inside the top-left corner, so the next paint shows a 1 x 1 selection.
            this.RequestedColumnCount = 0;
            this.RequestedRowCount = 0;
            MouseLocation = Point.Empty;
        }

        protected override void DrawBackground(RenderingContext context)
        {
            // Painting is also where the requested counts and the caption are recomputed, so they
            // only change when the widget repaints.
            DrawTable(context);
            base.DrawBackground(context);
        }

        protected override Size MeasureContent()
        {
            // For example, 5 columns with a 4 px margin give 5*20 + (5-1)*4 = 116 px. The height
            // adds Font.Size for the size caption.
            SizeF size =
                new SizeF(columnCount * CellDimension + (columnCount <= 1 ? 0 : columnCount - 1) * Margin.Left,
                    rowCount * CellDimension + (rowCount <= 1 ? 0 : rowCount - 1) * Margin.Top + Font.Size);

            return size.ToSize();
        }

        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            MouseLocation = e.Location;
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {

            base.OnMouseDown(e);

            // Clicks on the caption strip below the cells are ignored.
            if (PointIsAboveTableCells(e.Location))
            {
                ((Popup)this.ParentItem).HidePopup();

                // The counts come from the latest DrawTable pass, not from the click position
                // itself.
                this.command.Execute(new TableDimensions(RequestedColumnCount, RequestedRowCount));
            }
        }

        private Rectangle CalculateCurrentSelectionBounds()
        {
            // Includes the Bounds offset and the margin gaps between cells. For example, with
            // Bounds.X 0, a left margin of 4 and 3 columns, left = 8 and width = 3*20 + 8 = 68.
            long left = Bounds.X + (RequestedColumnCount <= 1 ? 0 : (RequestedColumnCount - 1) * Margin.Left);
            long top = Bounds.Y + (RequestedRowCount <= 1 ? 0 : (RequestedRowCount - 1) * Margin.Top);

            return new Rectangle(0, 0, Convert.ToInt32(RequestedColumnCount * CellDimension + left), Convert.ToInt32(RequestedRowCount * CellDimension + top));
        }

        private void DrawTable(RenderingContext renderingContext)
        {
            // A zero coordinate is treated as "no pointer position yet". It is replaced by a point
            // 10 px inside the widget, which selects the top-left cell.
            Point mouseLocation = new Point(MouseLocation.X != 0 ? this.mouseLocation.X : Bounds.Left + 10,
                MouseLocation.Y != 0 ? this.mouseLocation.Y : Bounds.Top + 10);

            RequestedColumnCount = 0;
            RequestedRowCount = 0;

            using (Pen cellBorderPen = new Pen(MetroTheme.ColorTable.TableInsertUnselectedCellBorderColor, CellBorderWidth))
            using (Pen selectedCellBorderPen = new Pen(MetroTheme.ColorTable.TableInsertSelectedCellBorderColor, CellBorderWidth))
            using (SolidBrush cellFillerBrush = new SolidBrush(MetroTheme.ColorTable.TableInsertSelectedCellFillColor))
            {
                for (int i = 0; i < rowCount; i++)
                {
                    var rowTop = Bounds.Top + i * CellDimension + i * Margin.Top;

                    for (int j = 0; j < columnCount; j++)
                    {
                        var rectangletLeft = Bounds.Left + j * CellDimension + j * Margin.Left;

                        // A cell is selected when its top-left corner is at or above and left of
                        // the pointer. For example, with a margin of 4 and the pointer at
                        // Bounds.Left + 30, columns at offsets 0 and 24 are selected and the one
                        // at 48 is not.
                        bool isSelected = rectangletLeft <= mouseLocation.X && rowTop <= mouseLocation.Y;

                        // Rows are counted only in the first column and columns only in the first
                        // row, so each selected row and column adds exactly one.
                        if (isSelected && j == 0)
                            RequestedRowCount++;

                        if (isSelected && i == 0)
                            RequestedColumnCount++;

                        var rectangle = new Rectangle(rectangletLeft, rowTop, CellDimension, CellDimension);

                        if (isSelected)
                            renderingContext.Graphics.FillRectangle(cellFillerBrush, rectangle);

                        renderingContext.Graphics.DrawRectangle(isSelected ? selectedCellBorderPen : cellBorderPen, rectangle);
                    }
                }
                UpdateText();
            }
        }

        private bool PointIsAboveTableCells(Point location)
        {
            // True when the point is above the caption strip, which is reserved as the font size
            // plus twice the vertical margin.
            return location.Y < (Bounds.Bottom - (Font.Size + 2 * Margin.Vertical));
        }

        private void UpdateText()
        {
            Text = $"{RequestedColumnCount} x {RequestedRowCount}";
        }
    }
}
