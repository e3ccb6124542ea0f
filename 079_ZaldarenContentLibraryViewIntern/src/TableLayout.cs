/*
 * Packs table layers into a grid of fixed-width columns. Each layer gets a flat cell index, and
 * the row count and the top position of each row follow from those indexes. LayoutTable must run
 * before GetRowPosition or GetTableHeight, because both read the row positions it stores. The
 * column count it writes to the table also decides which layers GetLayersInRow returns. A row is
 * as tall as the tallest layer that starts in it, plus RowSpacing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class TableLayout
    {
        private IList<float> rowPositions;
        private readonly ITable table;
        private readonly IMargins cellMargins;

        /// <summary>
        /// The larger of the two vertical margins, e.g. top 4 and bottom 6 gives 6.
        /// </summary>
        public int RowSpacing => Math.Max(cellMargins.Top, cellMargins.Bottom);

        public TableLayout(ITable table, IMargins cellMargins)
        {
            this.table = table;
            this.cellMargins = cellMargins;
            rowPositions = new List<float>();
        }

        public void LayoutTable()
        {
            table.ColumnCount = CalculateColumnCount();
            if (!table.Layers.Any())
            {
                table.RowCount = 0;
                return;
            }

            // Determine the mapping of cellIndex > tableLayers[layerIndex]
            int cellIndex = 0;
            foreach (ITableLayer layer in table.Layers)
            {
                // Cells still free in the current row, or 0 at a row start. With 4 columns and
                // cellIndex 6, 6 % 4 = 2, so 4 - 2 = 2 cells remain.
                int cellCountInCurrentRow = cellIndex % table.ColumnCount == 0 ? 0 : table.ColumnCount - cellIndex % table.ColumnCount;
                // A layer wider than the rest of the row jumps to the next row start, and the
                // skipped cells stay empty.
                if (layer.ColumnSpan > cellCountInCurrentRow)
                {
                    cellIndex += cellCountInCurrentRow;
                }

                layer.CellIndex = cellIndex;
                cellIndex += layer.ColumnSpan;
            }

            // The row count comes from the last used cell. With 4 columns and cellIndex 9 after
            // the loop, (9 - 1) / 4 + 1 = 3 rows.
            table.RowCount = (cellIndex - 1) / table.ColumnCount + 1;
            rowPositions = CalculateRowStartingPositions();
        }

        /// <summary>
        /// Columns sit at fixed strides from the first position, e.g. first 10, width 100 and
        /// spacing 8 put column 2 at 226.
        /// </summary>
        public float GetColumnPosition(int column) => table.FirstColumnPosition + column * (table.ColumnWidthPixels + table.ColumnSpacing);

        public float GetRowPosition(int row) => rowPositions[row];

        public float GetTableHeight()
        {
            int lastRowIndex = table.RowCount - 1;
            // The bottom of the table is the last row's top, plus its tallest layer, plus one row
            // spacing.
            return rowPositions[lastRowIndex] + GetLayersInRow(lastRowIndex).Select(layer => layer.Size.Height).DefaultIfEmpty().Max() + RowSpacing;
        }

        private IList<float> CalculateRowStartingPositions()
        {
            var rowPositions = new float[table.RowCount];
            float position = table.FirstRowPosition;
            for (int row = 0; row < table.RowCount; row++)
            {
                rowPositions[row] = position;
                // With DefaultIfEmpty, a row where no layer starts counts as height 0 instead of
                // Max throwing on an empty sequence.
                int maximumRowHeight = GetLayersInRow(row).Select(layer => layer.Size.Height).DefaultIfEmpty().Max();
                position += maximumRowHeight + RowSpacing;
            }

            return rowPositions;
        }

        private int CalculateColumnCount()
        {
            // Counts how many column widths, each with its left and right margin, fit into the
            // client width, never fewer than 1. Width 500, column 100 and margins 5 + 5 give
            // floor(500 / 110) = 4.
            return (int)MathEx.Constrain(Math.Floor(table.ClientSize.Width / ((float)table.ColumnWidthPixels + cellMargins.Left + cellMargins.Right)), 1, double.MaxValue);
        }

        private IEnumerable<ITableLayer> GetLayersInRow(int row)
        {
            int startIndex = row * table.ColumnCount;
            int endIndex = startIndex + table.ColumnCount;
            // A layer belongs to the row where its cell index starts.
            return table.Layers.Where(layer => startIndex <= layer.CellIndex && layer.CellIndex < endIndex);
        }
    }
}
