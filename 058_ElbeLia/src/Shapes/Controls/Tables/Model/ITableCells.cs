/*
 * Serializable, thread-safe list of table cells that adds range insertion at an index and range
 * removal by index and count.
 */
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;
using System.Collections.Generic;

namespace ElbeLia.Shapes.Controls.Tables.Model;

public interface ITableCells : ISerializedCollectionBase<ITableCell>, IThreadSafeList<ITableCell>, IXSerializable, IXElementCreator
{
    void InsertRange(int index, IEnumerable<ITableCell> collection);
    void RemoveRange(int index, int count);
}
