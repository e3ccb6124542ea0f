/*
 * Turns HTML clipboard data into a table model. The constructor reads the HTML format from the
 * data object, cuts the fragment out of its StartHTML/EndHTML header and hands it to
 * HtmlTableParser. HasTable reports whether the parser found a table. Table builds the ITable on
 * first read, sized from the parser's row and column dimensions and filled by the parser. If its
 * columns are at minimum width, it spreads them over 90% of the project width. Reading Table when
 * HasTable is false throws.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Zaldaren.Design.Commands;
using ElbeLia.Shapes.Controls.Tables.Model;

namespace ElbeLia.Shapes.Controls.Tables;

internal sealed class ClipboardHtmlTableDataProvider : ITableCellsClipboardData
{
    #region Fields (7)

    private const string ClipboardHeaderLabelStartHtml = "StartHTML:";

    private const string ClipboardHeaderLabelEndHtml = "EndHTML:";
    private const string CrLfWithSpace = "\r\n ";
    private const float MinimumColumnWidth = 25;

    /// <summary>
    /// \G anchors the match at the start index passed to Match, so the digits must directly follow
    /// the label's colon: "StartHTML:0000000105" yields 105.
    /// </summary>
    private static readonly Regex HtmlOffsetRegex = new("\\G\\d+");

    private ITable table;
    private readonly HtmlTableParser tableParser;
    #endregion Fields

    public bool HasTable => tableParser.HasTable;

    public PointF? Location { get; }

    /// <summary>
    /// Built once and cached, so later reads return the same instance even if the project size
    /// changes.
    /// </summary>
    public ITable Table => table ?? (table = CreateTable(BaseCommand.Project.Size));

    #region Constructor

    public ClipboardHtmlTableDataProvider(IDataObject dataObject)
    {
        tableParser = new HtmlTableParser(GetClipboardHtml(dataObject));
    }

    #endregion Constructor

    #region Internal

    /// <summary>
    /// Returns the text between the StartHTML and EndHTML offsets. It returns empty when either
    /// label or number is missing or the start offset falls outside the string. An EndHTML past the
    /// end is clamped to the length; an end before the start makes Substring throw inside the try,
    /// which also yields empty.
    /// </summary>
    internal static string ExtractHtmlFromClipboardData(string htmlDataString)
    {
        if (string.IsNullOrEmpty(htmlDataString))
        {
            return string.Empty;
        }

        try
        {
            
            int startHtmlIndex = htmlDataString.IndexOf(ClipboardHeaderLabelStartHtml,
                StringComparison.InvariantCultureIgnoreCase);
            if (startHtmlIndex < 0)
            {
                return string.Empty;
            }
            int startHtmlValueIndex = startHtmlIndex + ClipboardHeaderLabelStartHtml.Length;
            var startHtmlMatch = HtmlOffsetRegex.Match(htmlDataString, startHtmlValueIndex);
            if (!startHtmlMatch.Success || !int.TryParse(startHtmlMatch.Value, out int htmlStartOffset) || htmlStartOffset < 0 || htmlStartOffset >= htmlDataString.Length)
        {
                return string.Empty;
            }

            int endHtmlIndex = htmlDataString.IndexOf(ClipboardHeaderLabelEndHtml, StringComparison.InvariantCultureIgnoreCase);
            if (endHtmlIndex < 0)
            {
                return string.Empty;
            }
            int endHtmlValueIndex = endHtmlIndex + ClipboardHeaderLabelEndHtml.Length;
            var endHtmlMatch = HtmlOffsetRegex.Match(htmlDataString, endHtmlValueIndex);
            if (!endHtmlMatch.Success || !int.TryParse(endHtmlMatch.Value, out int htmlEndOffset))
            {
                return string.Empty;
            }

            if (htmlEndOffset > htmlDataString.Length)
            {
                htmlEndOffset = htmlDataString.Length;
            }

            return htmlDataString.Substring(htmlStartOffset, htmlEndOffset - htmlStartOffset);
        }
        catch (Exception)
        {
            //Nothing to do here, return empty table.
        }

        return string.Empty;
    }

    #endregion Internal

    #region Private

    private ITable CreateTable(Size slideSize)
    {
        // Callers must check HasTable first; a parsed table with no columns or no rows also
        // throws.
        if (!tableParser.HasTable || tableParser.ColumnDimensions.Count == 0 || tableParser.RowDimensions.Count == 0)
        {
            throw new InvalidOperationException();
        }

        TableDimensions tableSize = new((uint)tableParser.ColumnDimensions.Count, (uint)tableParser.RowDimensions.Count);

        ITable pastedTable = TableFactory.Create(tableSize, tableParser.ColumnDimensions, tableParser.RowDimensions);
        tableParser.PopulateTable(pastedTable);
        // Example: three columns of width 20 sum to 60, which is at most 3 × 25 = 75, so the table
        // is widened.
        if (IsMinimumWidthTable(pastedTable))
        {
            ResizeTable(pastedTable, slideSize);
        }

        return pastedTable;
    }

    /// <summary>
    /// Gives every column the same width, 90% of the slide width divided by the column count: width
    /// 1000 with 4 columns gives 225 each. When that share is 25 or less the columns are left
    /// unchanged.
    /// </summary>
    private static void ResizeTable(ITable table, Size slideSize)
    {
        float maxWidth = slideSize.Width*.90f;
        float widthPerColumn = maxWidth/table.Columns.Count;

        if (widthPerColumn > MinimumColumnWidth)
        {
            foreach (ITableColumn column in table.Columns)
            {
                column.Dimension = widthPerColumn;
            }
        }
    }

    /// <summary>
    /// Returns empty when the data object has no HTML format or its HTML text is blank.
    /// </summary>
    private static string GetClipboardHtml(IDataObject dataObject)
    {
        if (!dataObject.GetDataPresent(DataFormats.Html))
        {
            return string.Empty;
        }

        string format = (string)dataObject.GetData(DataFormats.Html);

        if (string.IsNullOrWhiteSpace(format))
        {
            return string.Empty;
        }

        return ExtractHtmlFromClipboardData(format).Replace(CrLfWithSpace, ""); // Cleaning up " /r"
    }

    private static bool IsMinimumWidthTable(ITable table)
    {
        var columns = table.Columns.Aggregate(0f, (current, t) => current + t.Dimension);

        return columns <= table.Columns.Count * MinimumColumnWidth;
    }

    #endregion Private
}
