using System.Diagnostics;

namespace ElbeLia;

/// <summary>
/// Dimensions of a table
/// </summary>
[DebuggerDisplay("{ToString()}")]
public sealed class TableDimensions
{
    /// <summary>
    /// The number of columns
    /// </summary>
    public uint ColumnCount { get; }

    /// <summary>
    /// The number of rows
    /// </summary>
    public uint RowCount { get; }

    /// <summary>
    /// Constructor
    /// </summary>
    public TableDimensions(uint columnCount, uint rowCount)
    {
        ColumnCount = columnCount;
        RowCount = rowCount;
    }

    /// <summary>
    /// Debug value
    /// </summary>
    public override string ToString()
    {
        return $"ColumnCount = {ColumnCount}, RowCount = {RowCount}";
    }
}
