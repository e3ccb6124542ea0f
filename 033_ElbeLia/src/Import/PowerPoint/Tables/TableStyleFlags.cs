using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Tables;

/// <summary>
/// Which parts of the table style a table turns on (a:tblPr bandRow, firstRow ...); without table
/// properties, or with an attribute left out, that part is off.
/// </summary>
internal readonly struct TableStyleFlags
{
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
