using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;

namespace ElbeLia;

public interface IProjectCursors : IHistoryCollectionBase<IProjectCursorImageInfo>, IXSerializable, IAssetUser
{
    /// <summary>
    /// If a cursor with this <paramref name="id"/> exists then return it. Otherwise return null.
    /// </summary>
    IProjectCursorImageInfo FindCursor(Guid id);

    /// <summary>
    /// Looks a cursor up by its image rather than by id.
    /// </summary>
    ICursorImageInfo FindCursor(Image icon);

    /// <summary>
    /// Removes the cursor with the given id from the project collection.
    /// </summary>
    void RemoveCursor(Guid guid);
}
