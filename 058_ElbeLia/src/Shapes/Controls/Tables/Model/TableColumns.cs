/*
 * Holds a table's columns as a serialized collection, turning each XML child into a TableColumn.
 * The ITableColumns InsertRange and RemoveRange members are explicit and forward to the base
 * methods with the same arguments.
 */
using Zaldaren;
using System.Collections.Generic;
using System.Xml.Linq;

using Zaldaren.Collections;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Controls.Tables.Model;

internal sealed class TableColumns : SerializedCollectionBase<ITableColumn>, ITableColumns
{
    public TableColumns(IEnumerable<ITableColumn> collection) : base(collection)
    {
    }

    public TableColumns(TableColumns other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public TableColumns(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected override ITableColumn CreateChildItem(XElement xelement, IXContext context)
    {
        return new TableColumn(xelement, context);
    }

    void ITableColumns.InsertRange(int index, IEnumerable<ITableColumn> collection)
    {
        InsertRange(index, collection);
    }

    void ITableColumns.RemoveRange(int index, int count)
    {
        RemoveRange(index, count);
    }
}
