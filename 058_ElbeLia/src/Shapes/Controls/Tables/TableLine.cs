using System.Drawing;
using ElbeLia.Shapes.Controls.Tables.Model;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// One border line of a table, from its start to its end point, drawn in the border style of the
/// cell it belongs to; a boundary line is on the table's outer edge.
/// </summary>
public sealed class TableLine
{
    public TableLine(PointF start, PointF end, ITableBorderStyle style, bool isBoundaryLine)
    {
        Start = start;
        End = end;
        Style = style;
        IsBoundaryLine = isBoundaryLine;
    }

    public PointF Start { get; }

    public PointF End { get; }

    public ITableBorderStyle Style { get; }

    public bool IsBoundaryLine { get; }

    /// <summary>Whether the line runs across (a row line) rather than down (a column line).</summary>
    public bool IsHorizontal => Start.Y == End.Y;
}
