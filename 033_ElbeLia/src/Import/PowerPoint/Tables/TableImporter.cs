/*
 * Converts a DrawingML table (a:tbl) from a PowerPoint slide into the storyline table shape.
 * ImportTable builds one TablePropertiesImport, then runs three passes in a fixed order: text and
 * cell layout, then column widths, row heights and merges, then fills and borders. Each pass walks
 * the a:tr and a:tc elements and counts x and y, mapping each source cell to the storyline cell at
 * the same TableCellLocation. A cell's effective style combines the table style's cell style for
 * that position with the cell's own tcPr through CellStyleImport.Inherited. Text must come before
 * merging, because a merge keeps only the first text. Borders come after merging, because each
 * border is spread over the merged cell's span.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Slides;
using ElbeLia.Import.PowerPoint.Text;
using ElbeLia.Import.PowerPoint.Themes;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Tables;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Table = DocumentFormat.OpenXml.Drawing.Table;
using TableRow = DocumentFormat.OpenXml.Drawing.TableRow;
using TableCell = DocumentFormat.OpenXml.Drawing.TableCell;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Tables;

/// <summary>
/// The table importer.
/// </summary>
internal sealed class TableImporter
{
    /// <summary>
    /// Gets the <see cref="ShapeImporter"/>.
    /// </summary>
    public ShapeImporter ShapeImporter { get; }

    /// <summary>
    /// The <see cref="PresentationImport"/> to which the current instance belongs.
    /// </summary>
    public PresentationImport PresentationImport { get; }

    /// <summary>
    /// Creates a new <see cref="TableImporter"/> instance.
    /// </summary>
    /// <param name="shapeImporter">The enclosing <see cref="ShapeImporter"/>.</param>
    /// <param name="presentationImport">The current <see cref="PresentationImport"/>.</param>
    public TableImporter(ShapeImporter shapeImporter, PresentationImport presentationImport)
    {
        ShapeImporter = shapeImporter;
        PresentationImport = presentationImport;
    }

    /// <summary>
    /// Needs the context's Shapelike to carry a Table. Without one it logs an assertion and
    /// returns, leaving the storyline shape unchanged.
    /// </summary>
    internal void ImportTable(ImportShapeContext context, ITableShape storylineShape)
    {
        (ThemelikeImport themelikeImport, ColorMapImport colorMapImport, _, _, Shapelike shapelike, ISlide slideBase) = context;

        Table? table = shapelike.Table;
        if (table is null)
        {
            PowerPointImportLog.AssertFail("Shapelike instance has no Table");
            return;
        }

        // Built once and shared by all three passes. It holds the style flags and the table style
        // resolved from an inline a:tableStyle or a tableStyleId.
        TablePropertiesImport tablePropertiesImport = new(PresentationImport, themelikeImport, shapelike.ParentPart, table.TableProperties);
        ApplyTableText(context, storylineShape, tablePropertiesImport);
        ApplyTableLayout(storylineShape, shapelike.Table, tablePropertiesImport.TableStyleFlags);
        ApplyTableAppearance(PresentationImport.MediaStore, shapelike.ParentPart, slideBase, storylineShape, table, tablePropertiesImport, colorMapImport);
    }

    /// <summary>
    /// Cells covered by a merge take their tcPr from the merge's head cell, found by StyleLocation,
    /// so they show the head's fill and borders. The table-style lookup still uses the covered
    /// cell's own position, so banding and first or last row rules follow the grid.
    /// </summary>
    private void ApplyTableAppearance(MediaStore mediaStore, OpenXmlPart parentPart, ISlide slide, ITableShape storylineShape, Table table, TablePropertiesImport tablePropertiesImport, ColorMapImport? colorMapImport)
    {
        // Size comes from the storyline table, so the table style can tell which cells are in the
        // first, last or banded rows and columns.
        TableDimensions tableDimensions = new((uint)storylineShape.Table.Columns.Count, (uint)storylineShape.Table.Rows.Count);

        int cellY = 0;
        foreach (TableRow tableRow in table.Elements<TableRow>())
        {
            int cellX = 0;
            foreach (TableCell tableCell in tableRow.Elements<TableCell>())
            {
                (int styleX, int styleY) = StyleLocation(table, cellX, cellY);
                // TableCell returns null only for an out-of-range index. In that case the cell's
                // own properties are used.
                TableCell relatedTableCell = TableCell(table, styleX, styleY) ?? tableCell;
                TableCellLocation tableCellLocation = new(cellX, cellY);
                ITableCell storylineCell = storylineShape.Table.ElementAt(tableCellLocation);

                CellStyleImport? themeCellStyleImport = tablePropertiesImport?.CellStyle(colorMapImport, slide, tableDimensions, cellX, cellY);
                CellPropertiesImport cellPropertiesImport = new(mediaStore, parentPart, relatedTableCell.TableCellProperties);
                // Combines the table style's cell style, which may be null when the table has no
                // style, with the cell's own tcPr.
                CellStyleImport cellStyleImport = CellStyleImport.Inherited(themeCellStyleImport, cellPropertiesImport.CellStyleImport);

                ApplyTableCellFill(storylineCell, cellStyleImport, colorMapImport);
                ApplyTableCellBorders(storylineShape, storylineCell, cellStyleImport, colorMapImport);

                cellX++;
            }

            cellY++;
        }
    }

    /// <summary>
    /// Enumerates the rows and that row's cells again on every call. Returns null for negative or
    /// past-the-end indices instead of throwing.
    /// </summary>
    private static TableCell? TableCell(Table table, int cellX, int cellY)
    {
        var tableRows = table.Elements<TableRow>().ToList();
        if (cellY < 0 || cellY >= tableRows.Count)
            return null;
        var tableCells = tableRows[cellY].Elements<TableCell>().ToList();
        if (cellX < 0 || cellX >= tableCells.Count)
            return null;
        return tableCells[cellX];
    }

    /// <summary>
    /// Follows merge markers back to the cell that holds the merge's properties. It steps left
    /// while the cell has hMerge, otherwise up while it has vMerge, and stops at a cell with
    /// neither. Example: (2,1) has vMerge, so it goes to (2,0); (2,0) has hMerge, so it goes to
    /// (1,0); (1,0) has neither, so it returns (1,0). A horizontal merge is checked before a
    /// vertical one.
    /// </summary>
    private static (int styleX, int styleY) StyleLocation(Table table, int cellX, int cellY)
    {
        TableCell tableCell = TableCell(table, cellX, cellY);
        return tableCell.HorizontalMerge.Nullable() == true ?
            StyleLocation(table, cellX - 1, cellY) :
            tableCell.VerticalMerge.Nullable() == true ?
                StyleLocation(table, cellX, cellY - 1) :
                (cellX, cellY);
    }

    /// <summary>
    /// A null cell style changes no border. Otherwise each side the style defines is written to
    /// every grid location the storyline cell covers.
    /// </summary>
    private static void ApplyTableCellBorders(ITableShape storylineShape, ITableCell storylineCell, CellStyleImport? cellStyleImport, ColorMapImport? colorMapImport)
    {
        if (cellStyleImport is not null)
        {
            ITableBorderManager tableBorderManager = storylineShape.TableBorderManager;
            // Example: a storyline cell at (1,1) spanning 2 columns and 2 rows gives (1,1), (2,1),
            // (1,2) and (2,2).
            List<TableCellLocation> affectedTableCellLocations = TableCellLocations(storylineShape.Table, storylineCell);

            var leftBorderStyle = TableBorderStyleFromLineImport(cellStyleImport.LeftLineImport, colorMapImport);
            // A side is set only when the cell defines a line for it, so a side with no line
            // keeps what a neighbouring cell set earlier.
            if (cellStyleImport.LeftLineImport is not null)
                tableBorderManager.SetBorderStyle(TableBorders.Left, leftBorderStyle, false, affectedTableCellLocations);

            var rightBorderStyle = TableBorderStyleFromLineImport(cellStyleImport.RightLineImport, colorMapImport);
            if (cellStyleImport.RightLineImport is not null)
                tableBorderManager.SetBorderStyle(TableBorders.Right, rightBorderStyle, false, affectedTableCellLocations);

            var bottomBorderStyle = TableBorderStyleFromLineImport(cellStyleImport.BottomLineImport, colorMapImport);
            if (cellStyleImport.BottomLineImport is not null)
                tableBorderManager.SetBorderStyle(TableBorders.Bottom, bottomBorderStyle, false, affectedTableCellLocations);

            var topBorderStyle = TableBorderStyleFromLineImport(cellStyleImport.TopLineImport, colorMapImport);
            if (cellStyleImport.TopLineImport is not null)
                tableBorderManager.SetBorderStyle(TableBorders.Top, topBorderStyle, false, affectedTableCellLocations);
        }
    }

    /// <summary>
    /// A solid fill sets the theme colour. A gradient fill sets the gradient and its stops. Any
    /// other fill, including none, clears the fill colour to ThemeColor.Empty.
    /// </summary>
    private static void ApplyTableCellFill(ITableCell storylineCell, CellStyleImport cellStyleImport, ColorMapImport? colorMapImport)
    {
        if (cellStyleImport.FillImport is SolidFillImport solidFillImport)
        {
            ThemeColor themeColor = solidFillImport.ColorImport.ToThemeColor(colorMapImport);
            storylineCell.Style.Background.FillColor = themeColor;
        }
        else if (cellStyleImport.FillImport is GradientFillImport gradientFillImport)
        {
            IGradient gradient = GradientCreator.CreateFill();
            gradient.Type = gradientFillImport.GradientType;
            gradient.Angle = (float)gradientFillImport.GradientAngle;
            gradient.CenterPoint = gradientFillImport.GradientCenterPoint;

            storylineCell.Style.Background.Gradient = gradient;

            int index = 0;
            var gradientColors = new List<(int Position, ThemeColor Color)>();
            foreach (GradientStopImport gradientStop in gradientFillImport.GradientStops)
            {
                var themeColor = gradientStop.ColorImport.ToThemeColor(colorMapImport);
                gradientColors.Add((gradientStop.Position, themeColor));
                
                // FillColor also takes the first stop's colour, so the cell has a plain colour
                // next to the gradient.
                if (index == 0)
                {
                    storylineCell.Style.Background.FillColor = themeColor;
                }

                index++;
            }

            // Stops keep document order. With no stops the array is empty and FillColor keeps
            // whatever it held before.
            storylineCell.Style.Background.Gradient.SetStops(gradientColors.ToArray());
        }
        else
        {
            storylineCell.Style.Background.FillColor = ThemeColor.Empty;
        }
    }

    /// <summary>
    /// An enum value cast to -1 means unset. The tcPr value is preferred over the text frame value,
    /// and when both are -1 the storyline style is left alone. Margins are chosen the same way,
    /// falling back to 0. Example: tcPr left margin null and text frame left margin 5 gives 5; both
    /// null gives 0.
    /// </summary>
    private static void ApplyTableCellStyle(ITableCell storylineCell, TextFrameImport textFrameImport, CellPropertiesImport cellPropertiesImport)
    {
        int margin(int? bodyPropertiesMargin, int? cellPropertiesMargin) => cellPropertiesMargin ?? bodyPropertiesMargin ?? 0;

        // Vertical alignment
        Zaldaren.Enums.VerticalAlign verticalAlign = (int)cellPropertiesImport.VerticalAlign == -1 ? textFrameImport.VerticalAlign : cellPropertiesImport.VerticalAlign;
        if ((int)verticalAlign != -1)
        {
            storylineCell.Style.VerticalAlign = verticalAlign;
        }
        
        // Text direction
        Zaldaren.Enums.TextDirection textDirection = (int)cellPropertiesImport.TextDirection == -1 ? textFrameImport.TextDirection : cellPropertiesImport.TextDirection;
        if ((int)textDirection != -1)
        {
            storylineCell.Style.TextDirection = textDirection;
        }
        
        // Margins
        storylineCell.Style.Margins.Bottom  = margin(textFrameImport.BottomMargin, cellPropertiesImport.BottomMargin);
        storylineCell.Style.Margins.Left = margin(textFrameImport.LeftMargin, cellPropertiesImport.LeftMargin);
        storylineCell.Style.Margins.Right = margin(textFrameImport.RightMargin, cellPropertiesImport.RightMargin);
        storylineCell.Style.Margins.Top = margin(textFrameImport.TopMargin, cellPropertiesImport.TopMargin);
    }

    /// <summary>
    /// Only the FirstRow and BandedRows flags are applied here. Column widths come from tblGrid and
    /// row heights from a:tr h, both converted to logical pixels and clamped to at least 1. A
    /// missing width or height leaves that column or row unchanged. The storyline table must
    /// already have a column for every gridCol and a row for every a:tr.
    /// </summary>
    private static void ApplyTableLayout(ITableShape tableShape, Table table, TableStyleFlags tableStyleFlags)
    {
        if (table is null)
            throw new ArgumentNullException(nameof(table));

        // Header row
        tableShape.SetHeaderRowState(tableStyleFlags.FirstRow);

        // Banded rows
        tableShape.SetBandedRowState(tableStyleFlags.BandedRows);

        // Table grid (size of columns)
        IEnumerable<GridColumn>? tableGridColumns = table.TableGrid?.Elements<GridColumn>();
        if (tableGridColumns is not null)
        {
            int index = 0;
            foreach (GridColumn gridColumn in tableGridColumns)
            {
                if (gridColumn.Width?.LogicalPixelsFromPositiveCoordinateX() is { } columnWidth)
                {
                    tableShape.Table.Columns[index].Dimension = Math.Max(columnWidth, 1);
                }

                index++;
            }
        }

        // Table rows
        bool mergedCells = false;
        int rowIndex = 0;
        foreach (TableRow tableRow in table.Elements<TableRow>())
        {
            if (tableRow.Height?.LogicalPixelsFromPositiveCoordinateY() is { } rowHeight)
            {
                tableShape.Table.Rows[rowIndex].Dimension = Math.Max(rowHeight, 1);
            }

            // Table cells
            int columnIndex = 0;
            // The tc count is used as the grid column. DrawingML writes every grid position as an
            // a:tc, covered ones marked with hMerge or vMerge, so the count matches the grid.
            foreach (TableCell tableCell in tableRow.Elements<TableCell>())
            {
                // Missing gridSpan or rowSpan counts as 1. Example: gridSpan=3 at (1,0) merges
                // head (1,0) through tail (3,0).
                int columnSpan = tableCell.GridSpan.Nullable() ?? 1, rowSpan = tableCell.RowSpan.Nullable() ?? 1;
                if (columnSpan > 1 || rowSpan > 1)
                {
                    // This probably is the second time we run the operation in a row due all row
                    // cells having the gridSpan attribute (which is OK in theory -i.e. cells
                    // after the spanned cell should have a gridSpan attribute as well, yet it's
                    // unnecessary-), but, hey, we're dealing with PowerPoint here!, so no matter what
                    // the specification says it may be implemented differently
                    // We don't bother, since we can't (easily) determine if the cell is part of a
                    // horizontal (or vertical) merge or not anyway.
                    TableCellLocation head = new(columnIndex, rowIndex),
                                      tail = new(columnIndex + columnSpan - 1, rowIndex + rowSpan - 1);

                    TableCellSelectionBounds mergeBounds = new(head, tail);
                    // The merged cell keeps the first of the merged texts, or an empty string when
                    // there are none.
                    TableOperationsManager.MergeCells(tableShape.Table, mergeBounds, texts => texts.FirstOrDefault() ?? string.Empty);

                    mergedCells =  true;
                }

                columnIndex++;
            }

            rowIndex++;
        }

        // Listeners are told once, after all merges, and only if at least one merge happened.
        if (mergedCells)
        {
            tableShape.NotifyCellsMerged();
        }
    }

    /// <summary>
    /// For each cell this gets the storyline cell's shape, builds rich text from the cell's txBody
    /// with the table style's font, then sets vertical alignment, text direction and margins.
    /// Unlike the appearance pass, it always uses the cell's own tcPr, even for merged-over cells.
    /// </summary>
    internal void ApplyTableText(ImportShapeContext context, ITableShape storylineShape, TablePropertiesImport tablePropertiesImport)
    {
        (ThemelikeImport themelikeImport, ColorMapImport? colorMapImport, _, _, Shapelike shapelike, ISlide slideBase) = context;

        Table? table = shapelike.Table;
        if (table is null)
        {
            PowerPointImportLog.AssertFail("Cannot get Table instance");
            return;
        }

        TableDimensions tableDimensions = new((uint)storylineShape.Table.Columns.Count, (uint)storylineShape.Table.Rows.Count);

        // Created once per table and used as the base that each cell's bodyPr is layered on.
        var defaultTextFrameImport = TextFrameImport.PowerPointDefaults();

        int cellY = 0;
        foreach (TableRow tableRow in table.Elements<TableRow>())
        {
            int cellX = 0;
            foreach (TableCell tableCell in tableRow.Elements<TableCell>())
            {
                // Storyline cell
                TableCellLocation tableCellLocation = new(cellX, cellY);
                ITableCell storylineCell = storylineShape.Table.ElementAt(tableCellLocation);
                IShape cellShape = storylineShape.TableCellShapeManager.ShapeAt(storylineCell, true);

                // Theme cell, cell and text styles
                CellStyleImport? themeCellStyleImport = tablePropertiesImport?.CellStyle(colorMapImport, slideBase, tableDimensions, cellX, cellY);
                CellPropertiesImport cellPropertiesImport = new(PresentationImport.MediaStore, shapelike.ParentPart, tableCell.TableCellProperties);
                CellStyleImport cellStyleImport = CellStyleImport.Inherited(themeCellStyleImport, cellPropertiesImport.CellStyleImport);

                // Text and text styles
                string cellText = string.Empty;

                // Text body properties
                var cellTextBody = tableCell.TextBody;
                if (cellTextBody is not null)
                {
                    DrawingTextBodylike cellTextBodylike = new(cellTextBody);
                    NonListAndListStyles cellNonListAndListStyles = new(cellTextBodylike);

                    // Rich text and table theme styles
                    cellText = ShapeImporter.CreateRichText(context, null, cellStyleImport?.FontImport, cellTextBodylike, cellNonListAndListStyles, cellShape as ITextBox, false);
                }

                // Storyline text
                if (cellShape is ITextBoxBase cellTextBoxBase && !string.IsNullOrEmpty(cellText))
                {
                    var textConverter = new TextImportConverter(cellText, slideBase, cellTextBoxBase);
                    storylineCell.Text = textConverter.Convert();
                }

                // Inherit white-box defaults within the TableCellProperties
                TextFrameImport cellTextFrameImport = new(cellTextBody?.BodyProperties);
                TextFrameImport layoutTextFrameImport = TextFrameImport.Inherited(defaultTextFrameImport, cellTextFrameImport);
                ApplyTableCellStyle(storylineCell, layoutTextFrameImport, cellPropertiesImport);

                cellX++;
            }

            cellY++;
        }
    }

    /// <summary>
    /// A null line returns a default TableBorderStyle. A line that is visible or unspecified gets
    /// its weight, defaulting to 1.5, and its dash type. It gets a colour only from a solid fill
    /// that has a colour. An explicitly invisible line only clears the colour to ThemeColor.Empty.
    /// </summary>
    private static TableBorderStyle TableBorderStyleFromLineImport(LineImport? lineImport, ColorMapImport? colorMapImport)
    {
        TableBorderStyle tableBorderStyle = new();

        if (lineImport is not null)
        {
            if (lineImport.Visible is not false)
            {
                tableBorderStyle.Weight = lineImport.Weight ?? 1.5f;
                tableBorderStyle.DashType = lineImport.ToLineStyle().LineDashType;

                if (lineImport.FillImport is SolidFillImport solidFillImport && solidFillImport.ColorImport is {} colorImport)
                {
                    ThemeColor themeColor = colorImport.ToThemeColor(colorMapImport);
                    tableBorderStyle.ThemeColor = themeColor;
                }
            }
            else
            {
                tableBorderStyle.ThemeColor = ThemeColor.Empty;
            }
        }

        return tableBorderStyle;
    }
    /// <summary>
    /// Lists every grid location the storyline cell covers, row by row. A cell with no span gives
    /// just its own location.
    /// </summary>
    private static List<TableCellLocation> TableCellLocations(ITable storylineTable, ITableCell storylineCell)
    {
        List<TableCellLocation> affectedTableCellLocations = new();
        int cellX = storylineTable.IndexOf(storylineCell).Column,
            cellY = storylineTable.IndexOf(storylineCell).Row;

        if (storylineCell.RowSpan > 1 || storylineCell.ColumnSpan > 1)
        {
            for (int i = 0; i < storylineCell.RowSpan; i++)
            {
                for (int j = 0; j < storylineCell.ColumnSpan; j++)
                {
                    affectedTableCellLocations.Add(new TableCellLocation(cellX + j, cellY + i));
                }
            }
        }
        else
        {
            affectedTableCellLocations.Add(new TableCellLocation(cellX, cellY));
        }

        return affectedTableCellLocations;
    }
}

/// <summary>
/// An inline a:tableStyle takes precedence over a tableStyleId. An empty id or neither element
/// leaves TableCellStylesImport null, so CellStyle returns null and only tcPr styling applies.
/// </summary>
internal class TablePropertiesImport
{
    public TableStyleFlags TableStyleFlags { get; }

    public TableCellStylesImport? TableCellStylesImport { get; }

    public TablePropertiesImport(PresentationImport presentationImport, ThemelikeImport themelikeImport, OpenXmlPart parentPart, TableProperties? tableProperties)
    {
        TableStyleFlags = new TableStyleFlags(tableProperties);

        if (tableProperties?.GetFirstChild<DocumentFormat.OpenXml.Drawing.TableStyle>() is {} tableStyle)
            TableCellStylesImport = new TableCellStylesImport(presentationImport.MediaStore, themelikeImport, parentPart, tableStyle);

        else if (tableProperties?.GetFirstChild<TableStyleId>()?.InnerText is { } tableStyleId && !string.IsNullOrEmpty(tableStyleId))
            TableCellStylesImport = themelikeImport.TableCellStylesImportByStyleId(presentationImport, tableStyleId);
    }

    /// <summary>
    /// Forwards the cell position and all six style flags to the table style's cell lookup.
    /// </summary>
    public CellStyleImport? CellStyle(ColorMapImport? colorMapImport, ISlideBase slideBase, TableDimensions tableDimensions, int cellX, int cellY) =>
        TableCellStylesImport?.CellStyle(colorMapImport, slideBase, tableDimensions, cellX, cellY, TableStyleFlags, true);
}

/// <summary>
/// Immutable record of the six tblPr part toggles. All six are passed to the cell style lookup,
/// while the layout pass reads only FirstRow and BandedRows.
/// </summary>
internal readonly struct TableStyleFlags
{
    /// <summary>
    /// Which parts of the table style the table turns on (a:tblPr bandRow, firstRow ...); without
    /// table properties, or with an attribute left out, that part is off.
    /// </summary>
    public TableStyleFlags(TableProperties? tableProperties)
    {
        BandedColumns = tableProperties?.BandColumn.Nullable() ?? false;
        BandedRows = tableProperties?.BandRow.Nullable() ?? false;
        FirstColumn = tableProperties?.FirstColumn.Nullable() ?? false;
        LastColumn = tableProperties?.LastColumn.Nullable() ?? false;
        FirstRow = tableProperties?.FirstRow.Nullable() ?? false;
        LastRow = tableProperties?.LastRow.Nullable() ?? false;
    }

    public bool BandedColumns { get; }
    public bool BandedRows    { get; }
    public bool FirstColumn   { get; }
    public bool LastColumn    { get; }
    public bool FirstRow      { get; }
    public bool LastRow       { get; }
}
