using System.Windows.Documents;

namespace Zaldaren.Wpf.Controls.Markdown;

/// <summary>
/// A cell of a rendered markdown table: a header cell, or a body cell linked to the header of the
/// column it starts in.
/// </summary>
public class AccessibleMarkdownTableCell : TableCell
{
    public bool IsColumnHeader { get; set; }

    public AccessibleMarkdownTableCell ColumnHeader { get; set; }
}
