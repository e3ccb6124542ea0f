/*
 * Serializable, thread-safe row list with range insertion at an index and range removal by index
 * and count.
 */
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;
using System.Collections.Generic;

namespace ElbeLia.Shapes.Controls.Tables.Model;

public interface ITableRows : ISerializedCollectionBase<ITableRow>, IThreadSafeList<ITableRow>, IXSerializable, IXElementCreator
{
    void InsertRange(int index, IEnumerable<ITableRow> collection);
    void RemoveRange(int index, int count);
}
