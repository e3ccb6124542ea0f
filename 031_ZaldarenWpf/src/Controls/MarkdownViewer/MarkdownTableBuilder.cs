/*
 * Turns a Markdig table into a WPF flow-document table, and later sizes that table's columns to
 * fit the viewer. Create builds a single row group. It maps each Markdig cell to an accessible
 * cell with spans, alignment and a link to the header cell of its column, and fills the cell
 * through the inline-rendering and run-builder delegates. MeasureWidth runs once the table is in a
 * viewer: it measures natural and widest-word widths per column, stores them on the table's Tag
 * and applies the natural widths. FitToViewerWidth reads those stored metrics back for each table
 * it reaches through nested lists and shrinks the columns that overflow the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Zaldaren.Wpf.Controls.Markdown;
using Markdig.Extensions.Tables;
using Markdig.Syntax;
using Block = System.Windows.Documents.Block;
using Table = System.Windows.Documents.Table;
using TableCell = System.Windows.Documents.TableCell;
using TableRow = System.Windows.Documents.TableRow;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

/// <summary>
/// An instance holds only the two rendering delegates; the measuring and fitting members are static
/// and work on any WPF Table.
/// </summary>
internal sealed class MarkdownTableBuilder
{
    /// <summary>
    /// Renders a leaf block's inlines into a Span; it is used for every paragraph or other leaf
    /// block found in a cell.
    /// </summary>
    private readonly Func<LeafBlock, Span> renderInlines;
    /// <summary>
    /// Called once per non-leaf block in a cell, so each fallback rendering gets a fresh run
    /// builder.
    /// </summary>
    private readonly Func<MarkdownRunBuilder> createRunBuilder;

    public MarkdownTableBuilder(Func<LeafBlock, Span> renderInlines, Func<MarkdownRunBuilder> createRunBuilder)
    {
        this.renderInlines = renderInlines;
        this.createRunBuilder = createRunBuilder;
    }

    /// <summary>
    /// Rows are added in source order to one row group. headerCells records, per column, the header
    /// cell covering it; a later header row overwrites earlier entries. A table with no header row
    /// leaves it null, so no body cell gets a ColumnHeader and ColumnHeaderCells stays null.
    /// </summary>
    public AccessibleMarkdownTable Create(Markdig.Extensions.Tables.Table table, string source)
    {
        AccessibleMarkdownTable wpfTable = new AccessibleMarkdownTable
        {
            CellSpacing = 0,
            Margin = new Thickness(0, 4, 0, 8)
        };

        // Pipe tables give one definition per column; when there are none, the row with the most
        // cells sets the count, and a table with no rows gets zero columns.
        var columnCount = table.ColumnDefinitions.Count;
        if (columnCount == 0)
        {
            columnCount = table.OfType<Markdig.Extensions.Tables.TableRow>().Select(row => row.Count).DefaultIfEmpty(0).Max();
        }

        for (var columnIndex = 0; columnIndex < columnCount; columnIndex++)
        {
            wpfTable.Columns.Add(new TableColumn());
        }

        var rowGroup = new TableRowGroup();
        wpfTable.RowGroups.Add(rowGroup);

        AccessibleMarkdownTableCell[] headerCells = null;

        // Only TableRow children are read; any other child block of the table is ignored.
        foreach (var row in table.OfType<Markdig.Extensions.Tables.TableRow>())
        {
            var wpfRow = new TableRow();
            if (row.IsHeader)
            {
                wpfRow.Background = TableHeaderBackgroundBrush;
                // The header array is created on the first header row only, sized to the column
                // count.
                headerCells ??= new AccessibleMarkdownTableCell[columnCount];
            }

            // The grid column the current cell starts at; it advances by each cell's span, so a
            // cell spanning two columns moves the next cell two columns on.
            var columnIndex = 0;
            for (var cellIndex = 0; cellIndex < row.Count; cellIndex++)
            {
                // Non-cell children of a row are skipped without advancing the column.
                if (row[cellIndex] is not Markdig.Extensions.Tables.TableCell cell)
                {
                    continue;
                }

                // Grid table cells carry their column, which skips columns held by a cell spanning
                // down from an earlier row.
                if (cell.ColumnIndex >= 0)
                {
                    columnIndex = cell.ColumnIndex;
                }

                // Spans below one are treated as one, so a zero or negative span still takes a
                // column.
                var columnSpan = Math.Max(1, cell.ColumnSpan);
                var wpfCell = new AccessibleMarkdownTableCell
                {
                    ColumnSpan = columnSpan,
                    RowSpan = Math.Max(1, cell.RowSpan),
                    BorderBrush = TableBorderBrush,
                    BorderThickness = new Thickness(1),
                    Padding = new Thickness(8, 4, 8, 4),
                    IsColumnHeader = row.IsHeader
                };

                if (row.IsHeader)
                {
                    // A spanning header cell is registered for every column it covers, clipped at
                    // the last column: with four columns, a header of span 2 starting at column 3
                    // fills only column 3.
                    for (var offset = 0; offset < columnSpan && columnIndex + offset < columnCount; offset++)
                    {
                        headerCells[columnIndex + offset] = wpfCell;
                    }
                }
                else if (headerCells is not null && columnIndex < headerCells.Length)
                {
                    wpfCell.ColumnHeader = headerCells[columnIndex];
                }

                ApplyCellAlignment(wpfCell, table, cell, cellIndex);
                AddCellBlocks(wpfCell, cell, row.IsHeader, source);

                wpfRow.Cells.Add(wpfCell);
                columnIndex += columnSpan;
            }

            rowGroup.Rows.Add(wpfRow);
        }

        wpfTable.ColumnHeaderCells = headerCells;
        return wpfTable;
    }

    /// <summary>
    /// Every leaf block, paragraphs included, is rendered through renderInlines. Any other block is
    /// reduced to its raw source text and rebuilt as plain runs, and whitespace-only text adds
    /// nothing.
    /// </summary>
    private void AddCellBlocks(TableCell wpfCell, Markdig.Extensions.Tables.TableCell cell, bool isHeader, string source)
    {
        foreach (Markdig.Syntax.Block block in cell)
        {
            switch (block)
            {
                case ParagraphBlock paragraph:
                    wpfCell.Blocks.Add(CreateCellParagraph(renderInlines(paragraph), isHeader));
                    break;
                case LeafBlock leaf:
                    wpfCell.Blocks.Add(CreateCellParagraph(renderInlines(leaf), isHeader));
                    break;
                default:
                    var text = Slice(source, block.Span);
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        wpfCell.Blocks.Add(CreateCellParagraph(createRunBuilder().BuildSpan(text), isHeader));
                    }
                    break;
            }
        }

        // An empty cell still gets an empty paragraph, so every cell holds at least one block
        // carrying the header or body weight.
        if (wpfCell.Blocks.Count == 0)
        {
            wpfCell.Blocks.Add(CreateCellParagraph(new Span(), isHeader));
        }
    }

    /// <summary>
    /// Zero margin leaves the cell padding as the only spacing; header text is semi-bold.
    /// </summary>
    private static Paragraph CreateCellParagraph(Span content, bool isHeader)
    {
        return new Paragraph(content)
        {
            Margin = new Thickness(0),
            FontWeight = isHeader ? FontWeights.SemiBold : FontWeights.Normal
        };
    }

    /// <summary>
    /// Without column definitions the cell keeps its default alignment. Otherwise the cell's own
    /// column index is used when valid, else its position in the row, clamped to the last
    /// definition: with three definitions, a cell at position 5 takes column 2's alignment.
    /// Unspecified alignment maps to left.
    /// </summary>
    private static void ApplyCellAlignment(TableCell wpfCell, Markdig.Extensions.Tables.Table table, Markdig.Extensions.Tables.TableCell cell, int cellIndex)
    {
        if (table.ColumnDefinitions.Count == 0)
        {
            return;
        }

        var columnIndex = cell.ColumnIndex >= 0 && cell.ColumnIndex < table.ColumnDefinitions.Count
            ? cell.ColumnIndex
            : cellIndex;

        columnIndex =  Math.Min(columnIndex, table.ColumnDefinitions.Count - 1);

        wpfCell.TextAlignment = table.ColumnDefinitions[columnIndex].Alignment switch
        {
            TableColumnAlign.Center => TextAlignment.Center,
            TableColumnAlign.Right => TextAlignment.Right,
            _ => TextAlignment.Left
        };
    }

    /// <summary>
    /// Each cell is measured twice: its natural one-line width and its widest word, both including
    /// horizontal padding and border. Per column, the largest single-column values win. The result
    /// is cached in Tag for FitToViewerWidth and applied as absolute column widths, and the natural
    /// sum is returned. A table without columns returns 0 and stores nothing.
    /// </summary>
    public static double MeasureWidth(Table table, FlowDocumentScrollViewer viewer)
    {
        var columnCount = table.Columns.Count;
        if (columnCount == 0)
        {
            return 0;
        }

        var naturalWidths = new double[columnCount];
        var minWidths = new double[columnCount];

        foreach (TableRowGroup rowGroup in table.RowGroups)
        {
            // Rows still taken in each column by cells from this or earlier rows.
            var coveredRows = new int[columnCount];
            foreach (TableRow row in rowGroup.Rows)
            {
                var columnIndex = 0;
                foreach (TableCell tableCell in row.Cells)
                {
                    // Columns held by a cell spanning down from an earlier row are skipped.
                    while (columnIndex < columnCount && coveredRows[columnIndex] > 0)
                    {
                        columnIndex++;
                    }

                    // Cells beyond the last column are left out of the measurement.
                    if (columnIndex >= columnCount)
                    {
                        break;
                    }

                    // A span is clipped to the columns left: span 3 starting at column 2 of 4
                    // counts as 2.
                    var span = Math.Min(Math.Max(1, tableCell.ColumnSpan), columnCount - columnIndex);
                    var natural = MeasureCellWidth(tableCell, viewer);
                    var min = MeasureCellMinWidth(tableCell, viewer);

                    if (span == 1)
                    {
                        naturalWidths[columnIndex] = Math.Max(naturalWidths[columnIndex], natural);
                        minWidths[columnIndex] = Math.Max(minWidths[columnIndex], min);
                    }
                    else
                    {
                        // A spanning cell only adds what its columns lack, all of it to the last
                        // spanned column: columns at 40 and 60 under a cell needing 150 become 40
                        // and 110. Only widths from earlier cells and rows count, so later
                        // single-column cells can still widen these columns.
                        double current = 0, currentMin = 0;
                        for (var offset = 0; offset < span; offset++)
                        {
                            current += naturalWidths[columnIndex + offset];
                            currentMin += minWidths[columnIndex + offset];
                        }

                        if (natural > current)
                        {
                            naturalWidths[columnIndex + span - 1] += natural - current;
                        }

                        if (min > currentMin)
                        {
                            minWidths[columnIndex + span - 1] += min - currentMin;
                        }
                    }

                    // Marks the cell's columns as taken for its row span; the decrement after the
                    // row frees a RowSpan of 1 at once, while RowSpan 2 holds the column through
                    // the next row.
                    for (var offset = 0; offset < span; offset++)
                    {
                        coveredRows[columnIndex + offset] = Math.Max(1, tableCell.RowSpan);
                    }

                    columnIndex += span;
                }

                for (var index = 0; index < columnCount; index++)
                {
                    if (coveredRows[index] > 0)
                    {
                        coveredRows[index]--;
                    }
                }
            }
        }

        // FitToViewerWidth reads these metrics back; any earlier Tag value is replaced.
        table.Tag = new ColumnMetrics(naturalWidths, minWidths);
        ApplyColumnWidths(table, naturalWidths);
        return naturalWidths.Sum();
    }

    /// <summary>
    /// Does nothing until the viewer has a document and a positive width. Only tables measured by
    /// MeasureWidth with a positive natural total are refitted, each from its stored natural
    /// widths, so repeated calls after resizes start from the same metrics, not from the last
    /// fitted widths.
    /// </summary>
    public static void FitToViewerWidth(FlowDocumentScrollViewer viewer)
    {
        if (viewer.Document is null || viewer.ActualWidth <= 0)
        {
            return;
        }

        // Fit measured column widths to the width available inside the page padding.
        var pageWidth = Math.Max(viewer.ActualWidth - viewer.Document.PagePadding.Left - viewer.Document.PagePadding.Right, 1);

        foreach (var (table, indent) in EnumerateTables(viewer.Document.Blocks))
        {
            if (table.Tag is not ColumnMetrics metrics || metrics.NaturalTotal <= 0)
            {
                continue;
            }

            // Indentation from enclosing lists is taken off the page width, never going below 1.
            var available = Math.Max(pageWidth - indent, 1);
            var fitted = FitColumnWidths(metrics.NaturalWidths, metrics.MinWidths, available);
            ApplyColumnWidths(table, fitted);
        }
    }

    /// <summary>
    /// Holds the arrays passed in by MeasureWidth, without copying, together with their precomputed
    /// natural sum.
    /// </summary>
    private sealed class ColumnMetrics
    {
        public ColumnMetrics(double[] naturalWidths, double[] minWidths)
        {
            NaturalWidths = naturalWidths;
            MinWidths = minWidths;
            NaturalTotal = naturalWidths.Sum();
        }

        public double[] NaturalWidths { get; }

        public double[] MinWidths { get; }

        public double NaturalTotal { get; }
    }

    /// <summary>
    /// Three cases. If the natural widths fit, they are returned as they are. If even the minimums
    /// overflow, DistributeFairly shares the budget over the minimums. Otherwise each column gives
    /// up the same fraction of its slack (natural minus minimum): natural 100 and 200, minimums 50
    /// and 80, available 250 give overflow 50, slack 170, factor about 0.294, hence about 85.3 and
    /// 164.7, summing to 250.
    /// </summary>
    private static double[] FitColumnWidths(double[] naturalWidths, double[] minWidths, double availableWidth)
    {
        var columnCount = naturalWidths.Length;
        var widths = new double[columnCount];

        double naturalTotal = 0;
        double minTotal = 0;
        for (var index = 0; index < columnCount; index++)
        {
            widths[index] = naturalWidths[index];
            naturalTotal += naturalWidths[index];
            minTotal += minWidths[index];
        }

        if (naturalTotal <= availableWidth)
        {
            return widths;
        }

        if (minTotal > availableWidth)
        {
            return DistributeFairly(minWidths, availableWidth);
        }

        // Slack is positive here, because the natural total exceeds the available width, which is
        // at least the minimum total. The factor is capped at 1, so each column stays at or above
        // its minimum.
        double slack = 0;
        for (var index = 0; index < columnCount; index++)
        {
            slack += Math.Max(0, naturalWidths[index] - minWidths[index]);
        }

        var overflow = naturalTotal - availableWidth;
        var factor = Math.Min(1, overflow / slack);

        for (var index = 0; index < columnCount; index++)
        {
            var columnSlack = Math.Max(0, naturalWidths[index] - minWidths[index]);
            widths[index] = Math.Max(naturalWidths[index] - (columnSlack * factor), 1);
        }

        return widths;
    }

    // Budget-constrained fair allocation (small-first waterfill). Underused budget automatically
    // flows to the larger columns, because the fair share is recalculated as each small column settles.
    private static double[] DistributeFairly(double[] demands, double budget)
    {
        // Example: demands 30, 100 and 200 with budget 240 see shares of 80, then 105, then 110,
        // giving 30, 100 and 110.
        var count = demands.Length;
        var result = new double[count];
        // Columns are visited from the smallest demand up; ties keep their original order because
        // OrderBy is stable.
        var order = Enumerable.Range(0, count).OrderBy(i => demands[i]).ToArray();

        // The budget counts as at least 1, and each result is also at least 1, so with a tiny
        // budget the total can come out above it.
        var remainingBudget = Math.Max(budget, 1);
        var remainingCount = count;
        for (var position = 0; position < order.Length; position++)
        {
            var index = order[position];
            var fairShare = remainingBudget / remainingCount;

            // A column whose demand fits the current share gets all of it, and the unspent part of
            // its share raises the share of the columns after it.
            if (demands[index] <= fairShare)
            {
                result[index] = Math.Max(demands[index], 1);
                remainingBudget -= demands[index];
                remainingCount--;
                continue;
            }

            // Every remaining column also demands at least the fair share: split equally.
            fairShare = remainingBudget / remainingCount;
            for (var rest = position; rest < order.Length; rest++)
            {
                result[order[rest]] = Math.Max(fairShare, 1);
            }

            break;
        }

        return result;
    }

    /// <summary>
    /// Yields top-level tables and tables inside list items, recursing through nested lists; tables
    /// inside any other block type are not visited. The indent grows by both horizontal paddings of
    /// each list and both horizontal margins of each item.
    /// </summary>
    private static IEnumerable<(Table Table, double Indent)> EnumerateTables(BlockCollection blocks, double indent = 0)
    {
        foreach (Block block in blocks)
        {
            switch (block)
            {
                case Table table:
                    yield return (table, indent);
                    break;
                case List list:
                    var listIndent = indent + list.Padding.Left + list.Padding.Right;
                    foreach (ListItem item in list.ListItems)
                    {
                        var itemIndent = listIndent + item.Margin.Left + item.Margin.Right;
                        foreach (var nested in EnumerateTables(item.Blocks, itemIndent))
                        {
                            yield return nested;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Writes absolute widths of at least 1, only for columns present in both the table and the
    /// list. A column already absolute within half a unit of its target is left alone, so repeated
    /// fits do not reassign unchanged widths.
    /// </summary>
    private static void ApplyColumnWidths(Table table, IReadOnlyList<double> widths)
    {
        var columnCount = Math.Min(table.Columns.Count, widths.Count);
        for (var index = 0; index < columnCount; index++)
        {
            var width = Math.Max(widths[index], 1);
            var current = table.Columns[index].Width;
            if (!current.IsAbsolute || Math.Abs(current.Value - width) > 0.5)
            {
                table.Columns[index].Width = new GridLength(width);
            }
        }
    }

    /// <summary>
    /// Natural width is taken from the widest paragraph, each measured as the sum of its inline
    /// widths on one line; non-paragraph blocks add nothing.
    /// </summary>
    private static double MeasureCellWidth(TableCell cell, FlowDocumentScrollViewer viewer)
    {
        double width = 0;
        foreach (Block block in cell.Blocks)
        {
            if (block is Paragraph paragraph)
            {
                width = Math.Max(width, paragraph.Inlines.Sum(inline => MarkdownFlowLayout.MeasureInlineWidth(inline, viewer)));
            }
        }

        return width + cell.Padding.Left + cell.Padding.Right + cell.BorderThickness.Left + cell.BorderThickness.Right;
    }

    /// <summary>
    /// Minimum width is the widest single word across the cell's paragraphs plus the same padding
    /// and border, so a column is not fitted narrower than its longest word while the minimums
    /// still fit.
    /// </summary>
    private static double MeasureCellMinWidth(TableCell cell, FlowDocumentScrollViewer viewer)
    {
        double width = 0;
        foreach (Block block in cell.Blocks)
        {
            if (block is Paragraph paragraph)
            {
                width = Math.Max(width, MarkdownFlowLayout.MeasureWidestWordAcrossInlines(paragraph.Inlines, viewer));
            }
        }

        return width + cell.Padding.Left + cell.Padding.Right + cell.BorderThickness.Left + cell.BorderThickness.Right;
    }

    /// <summary>
    /// Returns an empty string for an empty source, or for a span that is empty or starts outside
    /// the source; a span running past the end is cut at the end of the source.
    /// </summary>
    private static string Slice(string source, SourceSpan span)
    {
        if (string.IsNullOrEmpty(source) || span.Length <= 0 || span.Start < 0 || span.Start >= source.Length)
        {
            return string.Empty;
        }

        var length = Math.Min(span.Length, source.Length - span.Start);
        return source.Substring(span.Start, length);
    }

    /// <summary>
    /// Frozen brushes shared by all tables, for cell borders and the header row background.
    /// </summary>
    private static readonly Brush TableBorderBrush = Colors.MakeFrozenBrush("#DDE3E7");
    private static readonly Brush TableHeaderBackgroundBrush = Colors.MakeFrozenBrush("#EDF0F2");
}
