using System.Windows.Documents;

namespace Zaldaren.Wpf.Controls.Markdown;

/// <summary>
/// A rendered markdown table that knows its header cells, one for each column (null when the
/// table has no header row), so a reader can name each body cell's column.
/// </summary>
public class AccessibleMarkdownTable : Table
{
    public AccessibleMarkdownTableCell[] ColumnHeaderCells { get; set; }
}
