/*
 * Serializable, thread-safe list of table columns that adds range insertion at an index and
 * removal of count items from an index.
 */
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;
using System.Collections.Generic;

namespace ElbeLia.Shapes.Controls.Tables.Model;

public interface ITableColumns : ISerializedCollectionBase<ITableColumn>, IThreadSafeList<ITableColumn>, IXSerializable, IXElementCreator
{
    void InsertRange(int index, IEnumerable<ITableColumn> collection);
    void RemoveRange(int index, int count);
}
