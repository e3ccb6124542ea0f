/*
 * Fills an ITable from the first HTML table found in a pasted HTML string, parsed with
 * HtmlAgilityPack. PopulateTable walks each row and cell, merges spanned cells, applies cell-level
 * CSS (borders, fill, vertical alignment), then rebuilds the cell text in a fresh TextEditor by
 * descending recursively through the cell's child nodes. Styles come from three sources applied in
 * order: element rules from the embedded style block, class rules from it, and the inline style
 * attribute. For cell properties, stylesheet rules are used only when the HTML is recognised as
 * Office output. Inline formatting elements such as bold or italic are recorded as character
 * ranges in a shared list during the walk, applied once the cell text is complete, and the list is
 * cleared before the next cell. The table node, row heights and column widths are looked up lazily
 * and cached on first access.
 */
namespace ElbeLia.Shapes.Controls.Tables;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using ElbeLia.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Shapes.Controls.Tables.Region;

using HtmlAgilityPack;

/// <summary>
/// One parser instance is bound to one HTML string; the cached table node, sizes and stylesheet all
/// come from that document.
/// </summary>
internal sealed class HtmlTableParser
{
    /// <summary>
    /// Minimal ITableObjectsProvider that wraps a table only so a TableBorderManager can be built
    /// for it; ApplyCellProperties uses only its TableBorderManager member.
    /// </summary>
    private sealed class HtmlTable : ITableObjectsProvider
    {
        public HtmlTable(ITable table)
        {
            Table = table;
            // Table is assigned on the line before, so it is already set if the manager reads it
            // from this provider while being constructed.
            TableBorderManager = new TableBorderManager(this);
        }

        #region ITableObjectsProvider Interface

        /// <summary>
        /// Gets the table this provider is servicing.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITable Table { get; }

        /// <summary>
        /// Gets the table appearance manager.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITableAppearanceManager TableAppearanceManager => throw new NotImplementedException();

        /// <summary>
        /// Gets the table border manager.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITableBorderManager TableBorderManager { get; }

        /// <summary>
        /// Gets the table cell shape manager.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITableCellShapeManager TableCellShapeManager => throw new NotImplementedException();

        /// <summary>
        /// Gets the table inplace editor manager.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITableInplaceEditorManager TableInplaceEditorManager => throw new NotImplementedException();

        /// <summary>
        /// Gets the table notification pump.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITableNotificationPump TableNotificationPump => throw new NotImplementedException();

        /// <summary>
        /// Gets the table operations manager.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITableOperationsManager TableOperationsManager => throw new NotImplementedException();

        /// <summary>
        /// Gets the table paint element calculator.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITablePaintElementCalculator TablePaintElementCalculator => throw new NotImplementedException();

        /// <summary>
        /// Gets the table region provider.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITableRegionProvider TableRegionProvider => throw new NotImplementedException();

        /// <summary>
        /// Gets the table selection manager.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITableSelectionManager TableSelectionManager => throw new NotImplementedException();

        /// <summary>
        /// Gets the table shape.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITableShape TableShape => throw new NotImplementedException();

        /// <summary>
        /// Gets the table text formatter delegate.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITableTextFormatterDelegate TableTextFormatterDelegate => throw new NotImplementedException();

        /// <summary>
        /// Gets the text base format.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     This member supports the <see cref="Table"/> infrastructure, and is
        ///     not intended for use in application code.
        ///   </para>
        /// </remarks>
        public ITextBaseFormat TextBaseFormat => throw new NotImplementedException();

        #endregion
    }

    /// <summary>
    /// Records one inline formatting element together with the range of document text its children
    /// produced, starting at Start and Length characters long.
    /// </summary>
    private sealed class HtmlFormattingTagInfo
    {
        public HtmlFormattingTagInfo(HtmlNode node, int start, int length)
        {
            Node = node;
            Start = start;
            Length = length;
        }

        internal int Length { get; }

        internal HtmlNode Node { get; }

        internal int Start { get; }
    }

    /// <summary>
    /// The three ProgId constants are compared with the first comma-separated entry of the ProgId
    /// meta tag's content attribute.
    /// </summary>
    private const string AttributeContent = "content";
    private const string LineFeed = "\n";
    private const string ProgIdExcelSheet = "Excel.Sheet";
    private const string ProgIdPowerPointSlide = "PowerPoint.Slide";
    private const string ProgIdWordDocument = "Word.Document";
    private const string OfficeSchemaUrl = "http://schemas.microsoft.com/office/2004/12/omml";

    /// <summary>
    /// XPath queries; SelectSingleNode returns only the first match in document order, so only the
    /// first table and first style element are used.
    /// </summary>
    private const string XPathHtml = "html";
    private const string XPathMetaNameProgId = "//meta[@name='ProgId']";
    private const string XPathStyle = "//style";
    private const string XPathTable = "//table";

    /// <summary>
    /// Pending formatting ranges for the cell being built: filled while walking the cell's nodes,
    /// consumed by ApplyHtmlFormattingTags, then cleared in PopulateTable.
    /// </summary>
    private readonly List<HtmlFormattingTagInfo> htmlFormattingTagList = new();

    /// <summary>
    /// Parsed stylesheet; it stays null when there is no style node or nothing is left after
    /// stripping, and in that case the lookup is repeated on every access.
    /// </summary>
    private HtmlCssClassHelper? cssHelper;

    private List<float>? columnWidths;

    private List<float>? rowHeights;

    /// <summary>
    /// Cached result of GetTableNode; when no table exists it stays null and the query runs again
    /// on each access.
    /// </summary>
    private HtmlNode? tableNode;

    private readonly HtmlDocument htmlDocument;

    /// <summary>
    /// Computed once from the table node; the null-forgiving operator relies on a table existing,
    /// which HasTable checks.
    /// </summary>
    public List<float> ColumnDimensions
    {
        get => columnWidths ??= TableHtmlHelper.GetColumnDimensions(TableNode!);
    }

    private HtmlCssClassHelper? CssHelper
    {
        get
        {
            if (cssHelper is null)
            {
                var styleNode = GetStyleNode();

                if (styleNode is not null)
                {
                    // Comment markers and heading comments are removed first, so a style block
                    // holding only those counts as empty and no helper is built.
                    var styles = StripComment(styleNode.InnerHtml);

                    if (!string.IsNullOrEmpty(styles))
                    {
                        cssHelper = new(styles);
                    }
                }
            }

            return cssHelper;
        }
    }

    /// <summary>
    /// True only when a table element exists and has at least one row node, so an empty table
    /// counts as no table.
    /// </summary>
    public bool HasTable
    {
        get => TableNode is not null && TableHtmlHelper.GetRowNodes(TableNode).Any();
    }

    /// <summary>
    /// Computed once from the table node, like ColumnDimensions, and likewise relies on a table
    /// being present.
    /// </summary>
    public List<float> RowDimensions
    {
        get => rowHeights ??= TableHtmlHelper.GetRowDimensions(TableNode!);
    }

    public HtmlNode? TableNode
    {
        get => tableNode ??= GetTableNode();
    }

    /// <summary>
    /// The whole HTML string is parsed here once; every later query reads this document.
    /// </summary>
    public HtmlTableParser(string html)
    {
        htmlDocument = new();
        htmlDocument.LoadHtml(html);
    }

    /// <summary>
    /// Each HTML cell is addressed in the table by location, so the table needs rows and columns
    /// covering the HTML grid including spans; call only when HasTable is true.
    /// </summary>
    public void PopulateTable(ITable table)
    {
        int rowIndex = 0;

        foreach (var rowNode in TableHtmlHelper.GetRowNodes(TableNode!))
        {
            int columnIndex = 0;

            foreach (var cellNode in TableHtmlHelper.GetCellNodes(rowNode))
            {
                // Skips columns whose cell has VerticalMerge set, such as cells covered by a
                // rowspan from a row above, so the next HTML cell lands in the first free column.
                columnIndex = GetFirstNonMergedCellColumnIndex(table, columnIndex, rowIndex);

                var columnSpan = TableHtmlHelper.GetCellColumnSpan(cellNode);
                var rowSpan = TableHtmlHelper.GetCellRowSpan(cellNode);

                if (columnSpan > 1 || rowSpan > 1)
                {
                    // Bounds run from the top-left to the bottom-right covered cell; a cell at
                    // column 2, row 1 with colspan 3 and rowspan 2 gives (2,1) to (4,2).
                    var bounds = new TableCellSelectionBounds(new(columnIndex, rowIndex), new(columnIndex + columnSpan - 1, rowIndex + rowSpan - 1));

                    // The combining callback keeps the first of the merged cells' values, or an
                    // empty string when there are none.
                    TableOperationsManager.MergeCells(table, bounds, enumerable => enumerable.FirstOrDefault() ?? string.Empty);
                }

                // A new editor for each cell, disposed at the end of this loop iteration, so text
                // and formatting never carry over between cells.
                using var textEditor = new TextEditor();

                // Cell properties go first; a text alignment from the cell style is set on the
                // still-empty document's selection.
                ProcessCellStyles(table, table.ElementAt(new TableCellLocation(columnIndex, rowIndex)), cellNode, textEditor);

                // The cell's own font styles are applied before any text is appended.
                ApplyTextRangeStyles(cellNode, textEditor.Control.Document.Selection);

                // Builds the cell text recursively and fills htmlFormattingTagList with ranges for
                // bold, italic and similar elements.
                ProcessChildNodes(cellNode, textEditor);

                // Tag formats are applied only after the whole text exists, so every recorded
                // range is valid, and after span styling, so a span inside a bold element cannot
                // reset the bold that ApplyTextRangeStyles cleared on its range.
                ApplyHtmlFormattingTags(textEditor);

                // Must follow ApplyHtmlFormattingTags; otherwise ranges from this cell would be
                // applied again to the next cell's document.
                ResetHtmlFormattingTagList();

                // The cell is fetched again by location, and the editor's document state, holding
                // text and formatting, becomes the cell text.
                table.ElementAt(new TableCellLocation(columnIndex, rowIndex)).Text = textEditor.Control.Document.State;

                // Advancing by the span keeps later cells in this row to the right of the columns
                // this cell covers.
                columnIndex += columnSpan;
            }

            rowIndex++;
        }
    }

    private void AddHtmlFormattingTag(HtmlNode node, int start, int length)
    {
        htmlFormattingTagList.Add(new(node, start, length));
    }

    /// <summary>
    /// Applies list formatting only when the node has an inline style; the bullet character and
    /// font are set only for the Bullet list type, and the font only when a name was found.
    /// </summary>
    private static void ApplyBulletStyle(HtmlNode node, ITextRange textRange)
    {
        if (TableHtmlHelper.HasStyle(node))
        {
            HtmlBulletStyleHelper bulletHelper = new(TableHtmlHelper.GetStyle(node), node.InnerText);

            textRange.Paragraph.ListType = bulletHelper.ListType;
            textRange.Paragraph.ListTypeFormat = bulletHelper.ListTypeFormat;

            if (bulletHelper.ListType == ListType.Bullet)
            {
                textRange.Paragraph.BulletChar = bulletHelper.BulletChar;

                if (!string.IsNullOrEmpty(bulletHelper.Name))
                {
                    textRange.Paragraph.BulletFont = bulletHelper.Name;
                }
            }
        }
    }

    /// <summary>
    /// Builds a new border-manager wrapper on each call and applies every side the style defines to
    /// all cells the target cell covers; fill, vertical alignment and text alignment are set only
    /// when present.
    /// </summary>
    private static void ApplyCellProperties(ITable table, ITableCell tableCell, string style, ITextDocument textDocument)
    {
        var htmlTable = new HtmlTable(table);
        // For a merged cell this lists every covered location, so borders are set on each covered
        // cell and not just the top-left one.
        var cellLocations = GetCellLocations(table, tableCell);
        var cssHelper = new HtmlStyleHelper(style);

        if (cssHelper.HasBorderBottom)
        {
            SetTableBorder(htmlTable.TableBorderManager, cssHelper.BorderBottom!, TableBorders.Bottom, cellLocations);
        }

        if (cssHelper.HasBorderLeft)
        {
            SetTableBorder(htmlTable.TableBorderManager, cssHelper.BorderLeft!, TableBorders.Left, cellLocations);
        }

        if (cssHelper.HasBorderRight)
        {
            SetTableBorder(htmlTable.TableBorderManager, cssHelper.BorderRight!, TableBorders.Right, cellLocations);
        }

        if (cssHelper.HasBorderTop)
        {
            SetTableBorder(htmlTable.TableBorderManager, cssHelper.BorderTop!, TableBorders.Top, cellLocations);
        }

        if (cssHelper.FillColor is not null)
        {
            // The fill value is cast to ThemeColor before being stored in the cell background.
            tableCell.Style.Background.FillColor = (ThemeColor)cssHelper.FillColor.Value;
        }

        if (cssHelper.VerticalAlign is not null)
        {
            tableCell.Style.VerticalAlign = cssHelper.VerticalAlign.Value;
        }

        if (cssHelper.Alignment is not null)
        {
            textDocument.Selection.Paragraph.Alignment = cssHelper.Alignment;
        }
    }

    /// <summary>
    /// Each recorded element sets one font flag over its range; the first matching element type
    /// wins, and nested elements have their own entries, so nested formats add up.
    /// </summary>
    private void ApplyHtmlFormattingTags(TextEditor textEditor)
    {
        var textDocument = textEditor.Control.Document;

        foreach (var htmlFormattingTag in htmlFormattingTagList)
        {
            // GetRange takes an end position, not a length: with "x" already present,
            // <b>ab<i>c</i></b> records italic (3,1) and then bold (1,3), giving ranges 3–4 and
            // 1–4.
            var textRange = textDocument.GetRange(htmlFormattingTag.Start, htmlFormattingTag.Start + htmlFormattingTag.Length);

            if (TableHtmlHelper.IsBoldNode(htmlFormattingTag.Node))
            {
                textRange.Font.Bold = true;
            }
            else if (TableHtmlHelper.IsItalicNode(htmlFormattingTag.Node))
            {
                textRange.Font.Italic = true;
            }
            else if (TableHtmlHelper.IsStrikethroughNode(htmlFormattingTag.Node))
            {
                textRange.Font.StrikeThrough = true;
            }
            else if (TableHtmlHelper.IsSubscriptNode(htmlFormattingTag.Node))
            {
                textRange.Font.Subscript = true;
            }
            else if (TableHtmlHelper.IsSuperscriptNode(htmlFormattingTag.Node))
            {
                textRange.Font.Superscript = true;
            }
            else if (TableHtmlHelper.IsUnderlineNode(htmlFormattingTag.Node))
            {
                textRange.Font.Underline = true;
            }
        }
    }

    /// <summary>
    /// Applies alignment and font styles to the new paragraph from the element rule, then the class
    /// rule, then the inline style; each later source overwrites properties set by an earlier one.
    /// </summary>
    private void ApplyParagraphStyle(HtmlNode paragraph, ITextRange textRange)
    {
        if (CssHelper is not null)
        {
            if (CssHelper.HasElement(paragraph))
            {
                SetAlignment(textRange, CssHelper.GetElement(paragraph));
                ApplyTextRangeStyle(CssHelper.GetElement(paragraph), textRange);
            }

            if (CssHelper.HasClass(paragraph))
            {
                SetAlignment(textRange, CssHelper.GetClass(paragraph));
                ApplyTextRangeStyle(CssHelper.GetClass(paragraph), textRange);
            }
        }

        if (TableHtmlHelper.HasStyle(paragraph))
        {
            SetAlignment(textRange, TableHtmlHelper.GetStyle(paragraph));
            ApplyTextRangeStyle(TableHtmlHelper.GetStyle(paragraph), textRange);
        }
    }

    /// <summary>
    /// Sets only the properties the style defines, so anything it leaves out keeps its current
    /// value.
    /// </summary>
    private static void ApplyTextRangeStyle(string? style, ITextRange textRange)
    {
        var cssHelper = new HtmlStyleHelper(style);

        if (cssHelper.TextCase is not null)
        {
            // Text case is applied by replacing the range's text, not by a font setting.
            textRange.Text = textRange.Text.ChangeCase(cssHelper.TextCase.Value);
        }

        if (!string.IsNullOrEmpty(cssHelper.Name))
        {
            textRange.Font.Name = cssHelper.Name;
        }

        if (cssHelper.Size is not null)
        {
            textRange.Font.Size = cssHelper.Size;
        }

        if (cssHelper.Color is not null)
        {
            textRange.Font.ForeColor = cssHelper.Color;
        }

        if (cssHelper.Bold is not null)
        {
            textRange.Font.Bold = cssHelper.Bold;
        }

        if (cssHelper.Italic is not null)
        {
            textRange.Font.Italic = cssHelper.Italic;
        }

        // Shadow is switched on whenever the style defines it, whatever its value.
        if (cssHelper.Shadow is not null)
        {
            textRange.Font.Shadow = true;
        }

        if (cssHelper.StrikeThrough is not null)
        {
            textRange.Font.StrikeThrough = cssHelper.StrikeThrough;
        }

        if (cssHelper.Subscript is not null)
        {
            textRange.Font.Subscript = cssHelper.Subscript;
        }

        if (cssHelper.Superscript is not null)
        {
            textRange.Font.Superscript = cssHelper.Superscript;
        }

        // Underline is enabled only for a style other than None; a None style leaves the current
        // underline untouched.
        if (cssHelper.UnderlineStyle is not null && cssHelper.UnderlineStyle != TextUnderlineStyle.None)
        {
            textRange.Font.Underline = true;
            textRange.Font.UnderlineStyle = cssHelper.UnderlineStyle;
        }
    }

    /// <summary>
    /// Resets the font flags first, so a range starts plain, then applies the element rule, the
    /// class rule, and then either list formatting or the inline style.
    /// </summary>
    private void ApplyTextRangeStyles(HtmlNode node, ITextRange textRange)
    {
        textRange.Font.Bold = false;
        textRange.Font.Italic = false;
        textRange.Font.Shadow = false;
        textRange.Font.StrikeThrough = false;
        textRange.Font.Subscript = false;
        textRange.Font.Superscript = false;
        textRange.Font.Underline = false;

        if (CssHelper is not null)
        {
            if (CssHelper.HasElement(node))
            {
                ApplyTextRangeStyle(CssHelper.GetElement(node), textRange);
            }

            if (CssHelper.HasClass(node))
            {
                ApplyTextRangeStyle(CssHelper.GetClass(node), textRange);
            }
        }

        // When the node has a bullet style, its inline style is used only for list formatting and
        // is not applied as text style.
        if (TableHtmlHelper.HasBulletStyle(node))
        {
            ApplyBulletStyle(node, textRange);
        }
        else if (TableHtmlHelper.HasStyle(node))
        {
            ApplyTextRangeStyle(TableHtmlHelper.GetStyle(node), textRange);
        }
    }

    /// <summary>
    /// Lists every location a cell covers: a cell at column 1, row 2 with RowSpan 2 and ColumnSpan
    /// 2 gives (1,2), (2,2), (1,3), (2,3); a single cell gives just its own location.
    /// </summary>
    private static List<TableCellLocation> GetCellLocations(ITable table, ITableCell tableCell)
    {
        List<TableCellLocation> tableCellLocations = new();
        var column = table.IndexOf(tableCell).Column;
        var row = table.IndexOf(tableCell).Row;

        if (tableCell.RowSpan > 1 || tableCell.ColumnSpan > 1)
        {
            for (int i = 0; i < tableCell.RowSpan; i++)
            {
                for (int j = 0; j < tableCell.ColumnSpan; j++)
                {
                    tableCellLocations.Add(new(column + j, row + i));
                }
            }
        }
        else
        {
            tableCellLocations.Add(new(column, row));
        }

        return tableCellLocations;
    }

    /// <summary>
    /// Returns the first column from the given index onward whose cell in this row is not
    /// vertically merged, or -1 when there is none or the index is already past the last column.
    /// </summary>
    private int GetFirstNonMergedCellColumnIndex(ITable table, int column, int row)
    {
        for (int i = column; i < table.Columns.Count; i++)
        {
            if (!table.ElementAt(new TableCellLocation(i, row)).VerticalMerge)
            {
                return i;
            }
        }

        return -1;
    }

    private HtmlNode? GetTableNode()
    {
        return htmlDocument.DocumentNode.SelectSingleNode(XPathTable);
    }

    private HtmlNode? GetStyleNode()
    {
        return htmlDocument.DocumentNode.SelectSingleNode(XPathStyle);
    }

    /// <summary>
    /// True when the root html element has any attribute whose value exactly equals
    /// OfficeSchemaUrl, such as a namespace declaration.
    /// </summary>
    private bool HasOfficeSchema()
    {
        var node = htmlDocument.DocumentNode.SelectSingleNode(XPathHtml);

        if (node is not null)
        {
            return node.Attributes.Any(attribute => attribute.Value == OfficeSchemaUrl);
        }

        return false;
    }

    /// <summary>
    /// True when a ProgId meta tag exists and the first comma-separated entry of its content
    /// matches one of the three ProgId constants.
    /// </summary>
    private bool IsOfficeObject()
    {
        if (htmlDocument.DocumentNode.SelectSingleNode(XPathMetaNameProgId) is null)
        {
            return false;
        }

        var values = htmlDocument.DocumentNode.SelectSingleNode(XPathMetaNameProgId).Attributes[AttributeContent].Value.Split(',').ToList();

        // Split always returns at least one element, so values[0] exists; the switch compares
        // exact, case-sensitive strings.
        return values.Count > 0 && values[0] switch
        {
            ProgIdPowerPointSlide or ProgIdExcelSheet or ProgIdWordDocument => true,
            _ => false,
        };
    }

    /// <summary>
    /// Stylesheet rules for the cell, element then class, are used only for HTML recognised as
    /// Office output; the inline style attribute is applied in every case, last, so it overrides
    /// them.
    /// </summary>
    private void ProcessCellStyles(ITable table, ITableCell tableCell, HtmlNode cell, TextEditor textEditor)
    {
        var textDocument = textEditor.Control.Document;

        if (IsOfficeObject() || HasOfficeSchema())
        {
            if (CssHelper is not null)
            {
                if (CssHelper.HasElement(cell))
                {
                    ApplyCellProperties(table, tableCell, CssHelper.GetElement(cell), textDocument);
                }

                if (CssHelper.HasClass(cell))
                {
                    ApplyCellProperties(table, tableCell, CssHelper.GetClass(cell), textDocument);
                }
            }
        }

        if (TableHtmlHelper.HasStyle(cell))
        {
            ApplyCellProperties(table, tableCell, TableHtmlHelper.GetStyle(cell), textDocument);
        }
    }

    /// <summary>
    /// Notes the text length before and after processing the children, so the recorded range covers
    /// exactly the text this element produced; the other inline formatting methods below follow the
    /// same pattern.
    /// </summary>
    private void ProcessBold(HtmlNode bold, TextEditor textEditor)
    {
        var textDocument = textEditor.Control.Document;

        var start = textDocument.Text.Length;

        ProcessChildNodes(bold, textEditor);

        AddHtmlFormattingTag(bold, start, textDocument.Text.Length - start);
    }

    /// <summary>
    /// The recursive step: each child goes back through ProcessNode, so nesting of any depth is
    /// handled.
    /// </summary>
    private void ProcessChildNodes(HtmlNode node, TextEditor textEditor)
    {
        foreach (var childNode in node.ChildNodes)
        {
            ProcessNode(childNode, textEditor);
        }
    }

    /// <summary>
    /// Div elements are treated as paragraphs.
    /// </summary>
    private void ProcessDiv(HtmlNode div, TextEditor textEditor)
    {
        ProcessParagraph(div, textEditor);
    }

    /// <summary>
    /// Header elements are treated as paragraphs.
    /// </summary>
    private void ProcessHeader(HtmlNode header, TextEditor textEditor)
    {
        ProcessParagraph(header, textEditor);
    }

    private void ProcessItalic(HtmlNode italic, TextEditor textEditor)
    {
        var textDocument = textEditor.Control.Document;

        var start = textDocument.Text.Length;

        ProcessChildNodes(italic, textEditor);

        AddHtmlFormattingTag(italic, start, textDocument.Text.Length - start);
    }

    /// <summary>
    /// The first matching test decides how a node is handled; elements that match none of them are
    /// not formatted, but their children are still processed.
    /// </summary>
    private void ProcessNode(HtmlNode node, TextEditor textEditor)
    {
        if (TableHtmlHelper.IsBoldNode(node))
        {
            ProcessBold(node, textEditor);
        }
        else if (TableHtmlHelper.IsDivNode(node))
        {
            ProcessDiv(node, textEditor);
        }
        else if (TableHtmlHelper.IsHeaderNode(node))
        {
            ProcessHeader(node, textEditor);
        }
        else if (TableHtmlHelper.IsItalicNode(node))
        {
            ProcessItalic(node, textEditor);
        }
        else if (TableHtmlHelper.IsParagraphNode(node))
        {
            ProcessParagraph(node, textEditor);
        }
        else if (TableHtmlHelper.IsSpanNode(node))
        {
            ProcessSpan(node, textEditor);
        }
        else if (TableHtmlHelper.IsStrikethroughNode(node))
        {
            ProcessStrikethrough(node, textEditor);
        }
        else if (TableHtmlHelper.IsSubscriptNode(node))
        {
            ProcessSubscript(node, textEditor);
        }
        else if (TableHtmlHelper.IsSuperscriptNode(node))
        {
            ProcessSuperscript(node, textEditor);
        }
        else if (TableHtmlHelper.IsUnderlineNode(node))
        {
            ProcessUnderline(node, textEditor);
        }
        else if (TableHtmlHelper.IsTextNode(node))
        {
            // Text that is only whitespace is dropped unless its parent is a span, where spaces
            // between styled spans are kept.
            if (node.InnerText.Trim() != string.Empty || TableHtmlHelper.IsSpanNode(node.ParentNode))
            {
                AppendText(node, textEditor);
            }
        }
        else
        {
            ProcessChildNodes(node, textEditor);
        }
    }

    /// <summary>
    /// Starts a new line, places the caret at the end with an empty selection, styles that
    /// paragraph, and then appends its children's text.
    /// </summary>
    private void ProcessParagraph(HtmlNode paragraph, TextEditor textEditor)
    {
        var textDocument = textEditor.Control.Document;

        // A line feed is added only if the document already has text, so the first paragraph of a
        // cell does not begin with an empty line.
        AddLineBreak(textDocument);

        textEditor.Control.Select(textDocument.Text.Length, 0);

        ApplyParagraphStyle(paragraph, textDocument.Selection);

        ProcessChildNodes(paragraph, textEditor);
    }

    /// <summary>
    /// Span styles are applied at once to the text the span produced, not deferred like tag
    /// formats; with "ab" already present, a span producing "cd" selects start 2, length 2.
    /// </summary>
    private void ProcessSpan(HtmlNode span, TextEditor textEditor)
    {
        var textDocument = textEditor.Control.Document;

        var start = textDocument.Text.Length;

        // Children of a span with a bullet style are not appended; only its list formatting is
        // applied below.
        if (TableHtmlHelper.HasBulletStyle(span) is false)
        {
            ProcessChildNodes(span, textEditor);
        }

        textEditor.Control.Select(start, textDocument.Text.Length - start);

        ApplyTextRangeStyles(span, textDocument.Selection);
    }

    private void ProcessStrikethrough(HtmlNode strikethrough, TextEditor textEditor)
    {
        var textDocument = textEditor.Control.Document;

        var start = textDocument.Text.Length;

        ProcessChildNodes(strikethrough, textEditor);

        AddHtmlFormattingTag(strikethrough, start, textDocument.Text.Length - start);
    }

    private void ProcessSubscript(HtmlNode subscript, TextEditor textEditor)
    {
        var textDocument = textEditor.Control.Document;

        var start = textDocument.Text.Length;

        ProcessChildNodes(subscript, textEditor);

        AddHtmlFormattingTag(subscript, start, textDocument.Text.Length - start);
    }

    private void ProcessSuperscript(HtmlNode superscript, TextEditor textEditor)
    {
        var textDocument = textEditor.Control.Document;

        var start = textDocument.Text.Length;

        ProcessChildNodes(superscript, textEditor);

        AddHtmlFormattingTag(superscript, start, textDocument.Text.Length - start);
    }

    private void ProcessUnderline(HtmlNode underline, TextEditor textEditor)
    {
        var textDocument = textEditor.Control.Document;

        var start = textDocument.Text.Length;

        ProcessChildNodes(underline, textEditor);

        AddHtmlFormattingTag(underline, start, textDocument.Text.Length - start);
    }

    /// <summary>
    /// Appends the node's text with HTML entities decoded, so "&amp;amp;" becomes "&amp;"; empty
    /// text appends nothing.
    /// </summary>
    private void AppendText(HtmlNode node, TextEditor textEditor)
    {
        if (string.IsNullOrEmpty(node.InnerText))
        {
            return;
        }

        var textRange = textEditor.Control.Document.AppendText(HttpUtility.HtmlDecode(node.InnerText));

        if (TableHtmlHelper.HasStyle(node))
        {
            ApplyTextRangeStyle(TableHtmlHelper.GetStyle(node), textRange);
        }
    }

    private void ResetHtmlFormattingTagList()
    {
        htmlFormattingTagList.Clear();
    }

    /// <summary>
    /// Takes only the text alignment from a style string and leaves the range unchanged when none
    /// is given.
    /// </summary>
    private void SetAlignment(ITextRange textRange, string style)
    {
        var cssHelper = new HtmlStyleHelper(style);

        if (cssHelper.Alignment is not null)
        {
            textRange.Paragraph.Alignment = cssHelper.Alignment;
        }
    }

    /// <summary>
    /// Sets one border side to the given style on every listed cell location.
    /// </summary>
    private static void SetTableBorder(
        ITableBorderManager tableBorderManager,
        TableBorderStyle borderStyle,
        TableBorders tableBorders,
        List<TableCellLocation> tableCellLocations)
    {
        tableBorderManager.SetBorderStyle(tableBorders, borderStyle, false, tableCellLocations);
    }

    /// <summary>
    /// Removes the two heading comments, the HTML comment markers that wrap the CSS, surrounding
    /// whitespace and all tabs; "&lt;!-- p {x} --&gt;" becomes "p {x}".
    /// </summary>
    private static string StripComment(string styles)
    {
        styles = styles.Replace("/* Style Definitions */", string.Empty).Replace("/* Font Definitions */", string.Empty);

        return styles.Replace("<!--", string.Empty).Replace("-->", string.Empty).Trim().Replace("\t", string.Empty);
    }

    /// <summary>
    /// Appends a line feed only when the document already has text; otherwise it appends an empty
    /// string.
    /// </summary>
    private static void AddLineBreak(ITextDocument textDocument)
    {
        textDocument.AppendText(textDocument.Text != string.Empty ? LineFeed : string.Empty);
    }
}
