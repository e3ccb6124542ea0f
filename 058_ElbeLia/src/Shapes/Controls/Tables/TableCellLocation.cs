/*
 * Identifies a table cell by column and row, both zero-based as the border manager uses them.
 * Equality and hashing compare both values, so the LINQ set operations there treat equal positions
 * as one.
 */
using System;
using System.Diagnostics;

namespace ElbeLia.Shapes.Controls.Tables;

[DebuggerDisplay("Row = {Row}, Column = {Column}")]
[Serializable]
public struct TableCellLocation
{
    public int Column { get; }

    public int Row { get; }

    /// <summary>
    /// Takes the column before the row, although ToString and the debugger display show the row
    /// first.
    /// </summary>
    public TableCellLocation(int column, int row) : this()
    {
        this.Column = column;
        this.Row = row;
    }

    public override bool Equals(object obj)
    {
        return obj is TableCellLocation && this == (TableCellLocation)obj;
    }

    public override int GetHashCode()
    {
        // Equal locations always produce equal hashes, which Distinct, Union, Except and GroupBy
        // need.
        return this.Column.GetHashCode() ^ this.Row.GetHashCode();
    }

    public static bool operator ==(TableCellLocation x, TableCellLocation y)
    {
        return x.Column == y.Column && x.Row == y.Row;
    }

    public static bool operator !=(TableCellLocation x, TableCellLocation y)
    {
        return !(x == y);
    }

    public override string ToString()
    {
        return $"Row = {this.Row}, Column = {this.Column}";
    }
}
