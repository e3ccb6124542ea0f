/*
 * Holds the cells of one table row as a serialized collection, and reads each XML child back as a
 * TableCell. The interface's InsertRange and RemoveRange are explicit members that forward to the
 * base collection methods of the same name.
 */
using Zaldaren;
using System.Collections.Generic;
using System.Xml.Linq;

using Zaldaren.Collections;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Controls.Tables.Model;

internal sealed class TableCells : SerializedCollectionBase<ITableCell>, ITableCells
{
    public TableCells(IEnumerable<ITableCell> collection) : base(collection)
    {
    }

    public TableCells(TableCells other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public TableCells(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected override ITableCell CreateChildItem(XElement xelement, IXContext context)
    {
        return new TableCell(xelement, context);
    }

    void ITableCells.InsertRange(int index, IEnumerable<ITableCell> collection)
    {
        InsertRange(index, collection);
    }

    void ITableCells.RemoveRange(int index, int count)
    {
        RemoveRange(index, count);
    }
}
